// Stand-in for Photon PUN classic (PhotonNetwork, PhotonView, PhotonStream, Photon.MonoBehaviour,
// ExitGames.Client.Photon.Hashtable), written from the game's calls. A game's server, so it is a
// plain local one, in this process: rooms, joins, RPCs by view id and method name, network
// instantiation and serialisation ticks. The other player is the remote peer in PhotonPeer.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Reading a key that is not present throws here, as in a plain Dictionary, unlike Photon's
    /// Hashtable, which gives null.
    /// </summary>
    public class Hashtable : Dictionary<object, object> { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

public enum PhotonTargets { All, Others }

public class PhotonPlayer
{
    internal int ID;
    internal bool isLocal;
}

/// <summary>
/// This stub carries no sender or timestamp, unlike PUN's PhotonMessageInfo, so handlers always get
/// an empty info.
/// </summary>
public class PhotonMessageInfo { }

public class RoomInfo
{
    internal string name;
    internal bool visible, open;
    internal int maxPlayers;
    internal Hashtable properties = new Hashtable();
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

    public int playerCount { get { return players.Count; } }

    public override string ToString() { return "Room: '" + name + "' " + (visible ? "visible" : "hidden") + "," + (open ? "open" : "closed") + " " + playerCount + "/" + maxPlayers; }
}

public class NetworkingPeer
{
    /// <summary>Milliseconds of game time when the server last answered.</summary>
    public int TimestampOfLastSocketReceive { get; internal set; }
}

public class PhotonStream
{
    internal readonly List<object> data = new List<object>();
    private int read;

    public bool isWriting { get; internal set; }

    public void SendNext(object obj) { data.Add(obj); }

    public object ReceiveNext() { return data[read++]; }
}

/// <summary>A network-addressed object: RPCs reach the [RPC] methods of its scripts by view id.</summary>
public class PhotonView : Photon.MonoBehaviour
{
    internal static int pendingViewId;
    internal static object[] pendingData;
    /// <summary>The actor that instantiated it over the network; 0 for a scene or prefab view.</summary>
    internal int ownerId;

    public int viewID { get; set; }
    public object[] instantiationData { get; internal set; }

    /// <summary>Mine when I instantiated it, or, for a scene view, when I am the master (the room's first player).</summary>
    public bool isMine
    {
        get { return ownerId == 0 ? PhotonNetwork.IsMaster : ownerId == PhotonNetwork.LocalId; }
    }

    private void Awake()
    {
        if (pendingData != null)
        {
            viewID = pendingViewId;
            instantiationData = pendingData;
            ownerId = pendingOwnerId;
            pendingData = null;
        }
    }

    internal static int pendingOwnerId;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.All)
        {
            PhotonNetwork.Execute(viewID, methodName, parameters);
        }
        PhotonNetwork.SendToPeer("rpc", viewID, methodName, parameters);
    }
}

public static class PhotonNetwork
{
    internal static readonly List<RoomInfo> rooms = new List<RoomInfo>();
    internal static RoomInfo room;
    internal static PhotonPlayer localPlayer;
    internal static bool connected, connecting;
    private static int actorCounter, viewCounter;
    private static readonly List<Action> next = new List<Action>();
    private static readonly NetworkingPeer peer = new NetworkingPeer();

    static PhotonNetwork()
    {
        Engine.FrameEnded += Tick;
    }

    public static bool NetworkStatisticsEnabled { get; set; }
    public static NetworkingPeer networkingPeer { get { return peer; } }

    /// <summary>Players on the server: those in rooms, and me when I am connected outside one.</summary>
    public static int countOfPlayers
    {
        get { return rooms.Sum(r => r.playerCount) + (connected && room == null ? 1 : 0); }
    }

    public static int countOfRooms { get { return connected ? rooms.Count : 0; } }

    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }

    internal static int LocalId { get { return localPlayer == null ? -1 : localPlayer.ID; } }

    internal static bool IsMaster { get { return room == null || (room.players.Count > 0 && room.players[0] == localPlayer); } }

    public static RoomInfo[] GetRoomList() { return connected && room == null ? rooms.Where(r => r.visible).ToArray() : new RoomInfo[0]; }

    /// <summary>The server is in this process.</summary>
    public static int GetPing() { return 0; }

    /// <summary>Connects on the next frame and joins the lobby (OnJoinedLobby); with no network, OnFailedToConnectToPhoton.</summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        // The gameVersion argument is ignored here, unlike PUN, where players with different
        // versions are kept apart.
        connecting = true;
        Later(delegate
        {
            if (!connecting)
            {
                return;
            }
            connecting = false;
            if (!Engine.InternetReachable)
            {
                Broadcast("OnFailedToConnectToPhoton");
                return;
            }
            connected = true;
            localPlayer = new PhotonPlayer { ID = ++actorCounter, isLocal = true };
            Broadcast("OnJoinedLobby");
        });
        return true;
    }

    public static void Disconnect()
    {
        connecting = false;
        if (room != null)
        {
            Leave();
        }
        connected = false;
    }

    public static void JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        RoomInfo found = rooms.FirstOrDefault(r => r.visible && r.open && r.playerCount < r.maxPlayers
            && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers)
            && expectedCustomRoomProperties.All(p => r.properties.ContainsKey(p.Key) && r.properties[p.Key].Equals(p.Value)));
        if (found == null)
        {
            Later(delegate { Broadcast("OnPhotonRandomJoinFailed"); });
        }
        else
        {
            Join(found);
        }
    }

    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
    {
        CreateRoom(roomName, isVisible, isOpen, maxPlayers, new Hashtable(), new string[0]);
    }

    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        RoomInfo created = new RoomInfo { name = roomName, visible = isVisible, open = isOpen, maxPlayers = maxPlayers, properties = customRoomProperties ?? new Hashtable() };
        // A room name already in use is added again here, where PUN refuses it and answers
        // OnPhotonCreateRoomFailed.
        rooms.Add(created);
        Join(created);
    }

    public static bool JoinRoom(string roomName)
    {
        RoomInfo found = rooms.FirstOrDefault(r => r.name == roomName && r.open && r.playerCount < r.maxPlayers);
        if (found == null)
        {
            Later(delegate { Broadcast("OnPhotonJoinRoomFailed"); });
            return false;
        }
        Join(found);
        return true;
    }

    private static void Join(RoomInfo target)
    {
        if (!connected)
        {
            return;
        }
        room = target;
        room.players.Add(localPlayer);
        Later(delegate
        {
            Broadcast("OnJoinedRoom");
            PhotonPeer.LocalJoined(target);
        });
    }

    private static void Leave()
    {
        RoomInfo left = room;
        left.players.Remove(localPlayer);
        room = null;
        if (left.players.Count == 0)
        {
            rooms.Remove(left);
        }
        PhotonPeer.LocalLeft(left);
    }

    /// <summary>Builds the prefab here as mine, with a new view id, and tells the others.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        GameObject go = InstantiateAs(LocalId, LocalId * 1000 + (++viewCounter), prefabName, position, rotation, data);
        SendToPeer("instantiate", go.GetComponent<PhotonView>().viewID, prefabName, data);
        return go;
    }

    internal static GameObject InstantiateAs(int owner, int viewId, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        PhotonView.pendingOwnerId = owner;
        PhotonView.pendingViewId = viewId;
        PhotonView.pendingData = data ?? new object[0];
        try
        {
            return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName, typeof(GameObject)), position, rotation);
        }
        finally
        {
            PhotonView.pendingData = null;
        }
    }

    public static void Destroy(GameObject targetGo)
    {
        // There is no ownership check before removing the object, which PUN makes for objects that
        // are neither mine nor, as master, the scene's.
        PhotonView view = targetGo.GetComponent<PhotonView>();
        SendToPeer("destroy", view == null ? 0 : view.viewID, targetGo.name, null);
        UnityEngine.Object.Destroy(targetGo);
    }

    /// <summary>Runs an RPC here: the [RPC] methods of that name on the scripts of the view's object.</summary>
    internal static void Execute(int viewId, string methodName, object[] parameters)
    {
        PhotonView view = Engine.All<PhotonView>().FirstOrDefault(v => v.viewID == viewId);
        if (view == null)
        {
            Debug.Log("Received RPC \"" + methodName + "\" for viewID " + viewId + " but this PhotonView does not exist!");
            return;
        }
        bool found = false;
        foreach (UnityEngine.MonoBehaviour script in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type t = script.GetType(); t != null && !found; t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameters.Length && m.GetCustomAttributes(typeof(RPC), true).Length > 0);
                if (method != null)
                {
                    found = true;
                    Engine.Invoke(script, method, parameters);
                }
            }
        }
        if (!found)
        {
            Debug.Log("PhotonView with ID " + viewId + " has no method \"" + methodName + "\" marked with the [RPC] attribute!");
        }
    }

    internal static void SendToPeer(string kind, int viewId, string name, object[] parameters)
    {
        if (room != null)
        {
            PhotonPeer.Receive(kind, viewId, name, parameters ?? new object[0]);
        }
    }

    /// <summary>Sends a Photon callback to every script in the scene.</summary>
    internal static void Broadcast(string callback)
    {
        foreach (UnityEngine.MonoBehaviour script in Engine.All<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = Engine.FindMethod(script.GetType(), callback, 0);
            if (method != null)
            {
                Engine.Invoke(script, method, new object[0]);
            }
        }
    }

    internal static void Later(Action action) { next.Add(action); }

    /// <summary>Each frame: what was asked last frame is answered, the connection is checked, and owned views are serialised.</summary>
    private static void Tick()
    {
        Action[] due = next.ToArray();
        next.Clear();
        foreach (Action action in due)
        {
            action();
        }
        if (connected && !Engine.InternetReachable)
        {
            Disconnect();
            Broadcast("OnConnectionFail");
        }
        if (connected)
        {
            peer.TimestampOfLastSocketReceive = Mathf.RoundToInt(Time.time * 1000);
        }
        if (room != null && Engine.FrameCount % 5 == 0)
        {
            // The data written into each stream is dropped and never reaches the peer, unlike PUN,
            // which sends it to the other players at its serialisation rate.
            foreach (PhotonView view in Engine.All<PhotonView>().Where(v => v.viewID != 0 && v.isMine))
            {
                PhotonStream stream = new PhotonStream { isWriting = true };
                foreach (UnityEngine.MonoBehaviour script in view.GetComponents<UnityEngine.MonoBehaviour>())
                {
                    MethodInfo method = Engine.FindMethod(script.GetType(), "OnPhotonSerializeView", 2);
                    if (method != null)
                    {
                        Engine.Invoke(script, method, new object[] { stream, new PhotonMessageInfo() });
                    }
                }
            }
        }
        PhotonPeer.Tick();
    }
}

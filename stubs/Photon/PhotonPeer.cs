// Part of the Photon stand-in: the other player of an online or friend match, a remote peer that the
// host's input and the tests act for. It does what the other copy of the game would send (waits in
// a room or joins the game's, sends its fighter, RPCs, alive pings) and records what it receives.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonPeer
{
    private static RoomInfo room;
    private static PhotonPlayer me;
    private static bool localReady, ready, instantiated;
    private static int views;

    /// <summary>What the game sent to the peer: "rpc Name(args)", "instantiate ...", "destroy ...".</summary>
    public static readonly List<string> Received = new List<string>();

    /// <summary>The peer's fighter, and the level it would load, as it sends them in SetupFight.</summary>
    private const string Name = "PEER";
    private const int HitLvl = 1, DefenseLvl = 1, SpeedLvl = 1, SpecialLvl = 1, SpecialSkillId = 0, Level = 1;
    internal static string Scene = "GamePlayLevel1";

    /// <summary>Whether the peer answers RPCAliveInfo twice a second while in a room with the game.</summary>
    public static bool Alive = true;

    /// <summary>The peer's player id in the match: its place in the room when it joined.</summary>
    internal static int PlayerId { get; private set; }

    private static bool InRoomWithGame { get { return room != null && room == PhotonNetwork.room; } }

    /// <summary>The peer creates a visible room for the tournament and waits in it; it sends its fighter when the game joins.</summary>
    public static void Wait(int tournamentId)
    {
        Hashtable props = new Hashtable();
        props.Add("tournament", tournamentId);
        props.Add("level", 0);
        Scene = "GamePlayLevel" + tournamentId;
        Create("PeerRoom" + tournamentId, true, props);
    }

    /// <summary>The peer creates a room under this name and waits in it.</summary>
    internal static void Create(string roomName, bool visible, Hashtable props)
    {
        Leave();
        room = new RoomInfo { name = roomName, visible = visible, open = true, maxPlayers = 2, properties = props ?? new Hashtable() };
        PhotonNetwork.rooms.Add(room);
        Enter();
    }

    /// <summary>The peer joins the room the game is in, or the named one, and sends its fighter.</summary>
    public static bool Join(string roomName = null)
    {
        RoomInfo target = roomName == null ? PhotonNetwork.room : PhotonNetwork.rooms.FirstOrDefault(r => r.name == roomName);
        if (target == null || target.playerCount >= target.maxPlayers)
        {
            Engine.Notice("peer: no room to join");
            return false;
        }
        Leave();
        room = target;
        Enter();
        if (InRoomWithGame)
        {
            PhotonNetwork.Broadcast("OnPhotonPlayerConnected");
            SendFighter();
        }
        return true;
    }

    private static void Enter()
    {
        me = new PhotonPlayer { ID = 1000 + room.players.Count };
        room.players.Add(me);
        PlayerId = room.players.Count;
        localReady = ready = instantiated = false;
        Engine.Notice("peer in room " + room.name + " as player " + PlayerId);
    }

    public static void Leave()
    {
        if (room == null)
        {
            return;
        }
        room.players.Remove(me);
        if (room.players.Count == 0)
        {
            PhotonNetwork.rooms.Remove(room);
        }
        Engine.Notice("peer left room " + room.name);
        room = null;
    }

    /// <summary>Sends the fighter through the loading screen's RPC (SetupFight or SetupFriendFight).</summary>
    private static void SendFighter()
    {
        string rpc = FindView("SetupFriendFight") != 0 ? "SetupFriendFight" : "SetupFight";
        Rpc(rpc, Scene, PlayerId, HitLvl, DefenseLvl, SpeedLvl, SpecialLvl,
            new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0, 0, 0), SpecialSkillId, 0, 0, 0, 0, Name, Level, 0, 0);
    }

    /// <summary>Calls an RPC on the game's copy of the view that has the method, as the other game would.</summary>
    public static bool Rpc(string method, params object[] args)
    {
        int viewId = FindView(method);
        if (!InRoomWithGame || viewId == 0)
        {
            Engine.Notice("peer: cannot send " + method);
            return false;
        }
        PhotonNetwork.Execute(viewId, method, args);
        return true;
    }

    /// <summary>The peer is ready; as the room's first player it then builds both fighters, as the host does.</summary>
    public static void Ready()
    {
        ready = Rpc("RPCReady");
        InstantiateWhenReady();
    }

    /// <summary>Steers the peer's fighter: UpdateControl to its ragdoll's view.</summary>
    public static void Control(float x, float y)
    {
        PhotonView view = Engine.All<PhotonView>().FirstOrDefault(v => v.instantiationData != null && v.instantiationData.Length > 0
            && v.instantiationData[0] is int && (int)v.instantiationData[0] == PlayerId);
        if (view == null || !HasRpc(view, "UpdateControl"))
        {
            Engine.Notice("peer: no fighter steered from here");
            return;
        }
        PhotonNetwork.Execute(view.viewID, "UpdateControl", new object[] { PlayerId, x, y });
    }

    private static int FindView(string method)
    {
        PhotonView found = Engine.All<PhotonView>().FirstOrDefault(v => HasRpc(v, method));
        return found == null ? 0 : found.viewID;
    }

    private static bool HasRpc(PhotonView view, string method)
    {
        foreach (MonoBehaviour script in view.GetComponents<MonoBehaviour>())
        {
            for (System.Type t = script.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && m.GetCustomAttributes(typeof(RPC), true).Length > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static void InstantiateWhenReady()
    {
        if (!ready || !localReady || instantiated || PlayerId != 1)
        {
            return;
        }
        instantiated = true;
        foreach (PhotonPlayer p in room.players)
        {
            int id = room.players.IndexOf(p) + 1;
            object[] data = { id, 0.5f, 0.5f, 0.5f, 0f, 0f, 0f };
            PhotonNetwork.InstantiateAs(me.ID, PlayerId * 1000 + (++views), id == 1 ? "RagdollPhotonPlayer4" : "RagdollPhotonOpponent4",
                new Vector3(id * 3 - 3, 0, 9), Quaternion.identity, data);
        }
    }

    internal static void LocalJoined(RoomInfo joined)
    {
        // The peer was there first: on its side the game's arrival is OnPhotonPlayerConnected.
        if (joined == room && joined.players.IndexOf(me) < joined.players.Count - 1)
        {
            SendFighter();
        }
    }

    /// <summary>After a match the other game leaves the room too, as the game does.</summary>
    internal static void LocalLeft(RoomInfo left)
    {
        if (left == room && ready)
        {
            Leave();
        }
        localReady = false;
    }

    internal static void Receive(string kind, int viewId, string name, object[] parameters)
    {
        if (!InRoomWithGame)
        {
            return;
        }
        if (kind == "rpc" && name == "RPCReady")
        {
            localReady = true;
            InstantiateWhenReady();
        }
        string line = kind + " " + name + "(" + string.Join(", ", parameters.Select(p => p == null ? "null" : p.ToString()).ToArray()) + ")";
        Received.Add(line);
        if (name != "RPCAliveInfo")
        {
            Engine.Notice("peer got " + line);
        }
    }

    internal static void Tick()
    {
        if (Alive && InRoomWithGame && Engine.FrameCount % 25 == 0 && FindView("RPCAliveInfo") != 0)
        {
            Rpc("RPCAliveInfo", PlayerId);
        }
    }
}

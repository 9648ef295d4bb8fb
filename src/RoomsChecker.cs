/*
 * Keeps a Photon connection open and shows, at the bottom right, how many players are online and
 * whether someone is waiting in a room. Update polls the room list each frame and plays a sound
 * when a waiting player first appears; OnGUI draws from the fields Update sets. Pausing the app
 * disconnects, and resuming reconnects.
 */
using UnityEngine;

public class RoomsChecker : MonoBehaviour
{
    public GUIStyle onlineCountStyle;
    public GUIStyle onlineLabelStyle;
    public GUIStyle onlineGroupStyle;
    private int playersCount = -1;

    protected Texture2D i_online;

    private float ratio;

    // Use this for initialization
    void Start ()
    {
        ratio = ScreenHelper.GetScreenRatio ();
        i_online = (Texture2D)Resources.Load("Icons/i_online", typeof(Texture2D));
        // The string is the game version given to Photon, which only matches clients with the same
        // version; resuming reconnects with the same value.
        PhotonNetwork.ConnectUsingSettings("1.1");
        PhotonNetwork.NetworkStatisticsEnabled = true;
        soundScript = GameObject.Find("SoundsGameplay").GetComponent<SoundsScript>();

        onlineCountStyle.fontSize = Mathf.RoundToInt(12 * ratio);
        onlineLabelStyle.fontSize = Mathf.RoundToInt(16 * ratio);
    }

    // Update is called once per frame
    private int lastNum = 0;
    private SoundsScript soundScript;
    private bool someoneWaiting = false;
    private bool lastSomeoneWaiting = false;
    void Update () {
        int roomsNum = PhotonNetwork.countOfRooms;
        // After these two checks, lastNum equals roomsNum whenever the room count is zero or more.
        if (roomsNum >= 1 && roomsNum != lastNum) {
            lastNum = roomsNum;
        }
        if (roomsNum == 0) {
            lastNum = 0;
        }

        RoomInfo[] rooms = PhotonNetwork.GetRoomList();
        string log = string.Empty;
        for (int i = 0; i < rooms.Length; i++) {
            log += rooms[i] + " ";
        }
        Debug.Log (roomsNum + " " + log);

        playersCount = PhotonNetwork.countOfPlayers;

        // Only the last room in the list is checked. One player there sets the flag, and once set
        // it stays true until the room list is empty.
        if (rooms.Length > 0) {
            if (rooms[rooms.Length - 1].playerCount == 1) {
                someoneWaiting = true;
            }
        } else {
            someoneWaiting = false;
        }
        // The sound plays only on the frame the flag turns from false to true.
        if (someoneWaiting && someoneWaiting != lastSomeoneWaiting) {
            soundScript.PlayPowerUpGreenSound();
        }
        lastSomeoneWaiting = someoneWaiting;
    }

    public void OnGUI() {
        bool someoneIsWaiting = someoneWaiting;
        // The group starts a further 130 * ratio to the left while the waiting label is shown, to
        // make room for it.
        float xPosition = Screen.width - 260 * ratio;
        if (!someoneIsWaiting) {
            xPosition = Screen.width - 130 * ratio;
        }
        GUI.BeginGroup (new Rect(xPosition, Screen.height - 30 * ratio, 280 * ratio, 48 * ratio));

        GUI.Label (new Rect(0f, 0f, 280 * ratio, 48 * ratio), string.Empty, onlineGroupStyle);
        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty, GUILayout.Width(25 * ratio));
        if (someoneIsWaiting) {
            // Alpha pulses between 0.3 and 1.0, because the absolute value of sin(2t) repeats
            // every pi/2 seconds, about 1.57.
            GUI.color = new Color(1f, 1f, 1f, (Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * 2)) * 0.7f) + 0.3f);
            GUILayout.Label (new GUIContent("Someone waiting"), onlineCountStyle, GUILayout.Height(30 * ratio), GUILayout.Width(120 * ratio));
            GUILayout.Label(string.Empty, GUILayout.Width(10 * ratio));
            // Resets to opaque so the online count after this block is not faded.
            GUI.color = new Color(1f, 1f, 1f, 1f);
        }
        GUILayout.Label (new GUIContent(playersCount + " Online"), onlineLabelStyle, GUILayout.Height(30 * ratio), GUILayout.Width(80 * ratio));
        GUILayout.Label(string.Empty, GUILayout.Width(25 * ratio));
        GUILayout.EndHorizontal();

        GUI.EndGroup();
    }

    public void OnApplicationPause (bool pauseStatus)
    {
        // Dropping the connection on pause and reconnecting on resume repeats the settings used in
        // Start, including network statistics.
        if (pauseStatus) {
            PhotonNetwork.Disconnect();
        } else {
            PhotonNetwork.ConnectUsingSettings("1.1");
            PhotonNetwork.NetworkStatisticsEnabled = true;
        }
    }
}

/*
 * Pairs the local player with a random online opponent for a tournament through Photon. Start
 * always reconnects. Once in the lobby, it tries to join any room whose properties match the
 * tournament id and level 0; if none exists, OnPhotonRandomJoinFailed creates one with those
 * properties and waits. When the room reaches tournament.Players players, fighter stats are
 * exchanged with the SetupFight RPC and state reaches LOADING. Update then passes tournament,
 * progress and both fighters to the next level once it is streamed. The GUI shows the connection
 * status, a Cancel button that reports why the player left, and the number of players online.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class LoadingScreenMultiplayerScript : Photon.MonoBehaviour {
  /// <summary>
  /// Same progression as in the friend screen: WAITING_FOR_SECOND_PLAYER on joining a room,
  /// WAITING_FOR_INFO once own stats are sent to a full room, LOADING once the opponent's stats
  /// arrive.
  /// </summary>
  public enum LoadingState {
    PENDING,
    WAITING_FOR_SECOND_PLAYER,
    WAITING_FOR_INFO,
    LOADING
  }

  private const string roomName = "StreetFightingRoom";
  
  public GUISkin Skin;
  public GUIStyle labelStyle;
  public string msg = "msg";
  public GUIStyle onlineCountStyle;
  public GUIStyle onlineLabelStyle;
  public GUIStyle onlineGroupStyle;

  /// <summary>
  /// -1 until the first Update copies Photon's online player count.
  /// </summary>
  private int playersCount = -1;
  private string nextScreen;
  private bool roomJoined = false;
  private int connectedPlayers = 0;
  private RoomInfo[] roomsList;
  private GLPlayer player;
  private GLPlayer opponent;
  private GLTournament tournament;
  private MultiplayerTournamentProgress progress;
  private MultiplayerTournamentProgress overallProgress;
  private Dictionary<int, GLPlayer> players;
  private int newId; 
  private bool noPlayers = false;
  /// <summary>
  /// Set only when this client had to create the room itself. It switches the status text to the
  /// waiting message.
  /// </summary>
  private bool created = false;
  
  private float ratio;
  private LoadingState state;
  private bool failedConnection;
  
  #region Public methods
  #endregion

  #region Unity methods
  /// <summary>
  /// The next screen comes from ScreenManager.NextScreen, not from Args. Args[0] must be the
  /// GLTournament and Args[1] its MultiplayerTournamentProgress; other types throw on the cast.
  /// </summary>
  private void Awake() {
    this.nextScreen = ScreenManager.NextScreen;
    this.tournament = (GLTournament) ScreenManager.Args[0];
    this.progress = (MultiplayerTournamentProgress) ScreenManager.Args[1];
    this.overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
    this.players = new Dictionary<int, GLPlayer>();
  }
  
  private void Start() {
    this.ratio = ScreenHelper.GetScreenRatio();
    labelStyle.fontSize = Mathf.RoundToInt(16 * this.ratio);
    Skin.label.fontSize = Mathf.RoundToInt(18 * this.ratio);

    // Any previous session is dropped first, so the lobby callback that starts matchmaking fires
    // for this screen.
    PhotonNetwork.Disconnect();
    PhotonNetwork.NetworkStatisticsEnabled = true;
    PhotonNetwork.ConnectUsingSettings("1.1");

    this.players.Clear();
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    float fontScale = 0.8f;
    Skin.label.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio() * fontScale);
    Skin.button.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio() * fontScale);

    onlineCountStyle.fontSize = Mathf.RoundToInt(12 * this.ratio);
    onlineLabelStyle.fontSize = Mathf.RoundToInt(16 * this.ratio);
  }

  private void Update() {
    // Photon's count of players connected to the whole application, refreshed every frame for the
    // online label.
    playersCount = PhotonNetwork.countOfPlayers;
    
    // Positional arguments for the fight: game type, tournament, progress, own fighter, opponent,
    // all fighters by id, level name.
    if (state == LoadingState.LOADING && Application.GetStreamProgressForLevel(this.nextScreen) == 1) {
      ScreenManager.LoadLevel(nextScreen, new object[] {
          (int) OutcomeScreenScript.GameType.ONLINE_MULTIPLAYER,
          this.tournament,
          this.progress,
          this.player,
          this.opponent,
          this.players,
          this.nextScreen});
    }
    
    if (Time.timeSinceLevelLoad > 180f) {
      noPlayers = true;
    }
  }

  public void OnGUI() {
    GUI.skin = Skin;
    GUILayout.BeginArea(new Rect((Screen.width / 2) - 150 * ratio, Screen.height / 2 - 100 * ratio , 300 * ratio, 200 * ratio));
    String dott = String.Empty;
    // The failure text replaces both waiting texts and is drawn in yellow. GUI.color is reset to
    // white before the button.
    if (failedConnection) {
      GUI.color = new Color(0.93f, 1f, 0);
      dott = "Connection failed. Check you internet connection.";
      } else {
        if (created) {
          dott = "Room created. Waiting for someone to join";
        } else {
          dott = "Connecting";
        }
        // Adds one to three dots, cycling once per second of real time.
        int numDot = (int)(Time.realtimeSinceStartup) % 3 + 1;
        for (int i = 0; i < numDot; i++) {
        dott += ".";
      }
    }
    GUILayout.Label(dott, new GUILayoutOption[]{GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio)});
    
    GUI.color = new Color(1, 1, 1, 1);
    GUILayout.Space(10 * ratio);    
    // The reason reported is "connection" after a failure and "user" otherwise. The player is then
    // returned to the menu's ONLINE state.
    if (GUILayout.Button("Cancel", new GUILayoutOption[]{GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)})) {
      PhotonNetwork.Disconnect();
      if (failedConnection) {
        InfinarioController.Instance.ReportCanceledOnlineGame("connection");
      } else {
        InfinarioController.Instance.ReportCanceledOnlineGame("user");
      }
      ScreenManager.LoadLevel("Menu", new object[] { (int) MainMenuScreenScript.StateType.ONLINE });
    }
    GUILayout.Space(10 * ratio);
    GUILayout.Label("(It may take few minutes)", new GUILayoutOption[]{GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio)});
    GUILayout.EndArea();
    
    Debug.Log(state);
    // The online count sits in a group anchored 130 × ratio from the right edge and 30 × ratio
    // above the bottom. On a 1280-pixel-wide screen at ratio 1, it starts at x = 1150. Empty
    // labels pad 25 × ratio on each side of the count.
    float wLabel = 280f;
    float hLabel = 48f;
    float offsetX = Screen.width - 130f*ratio;
    GUI.BeginGroup(new Rect(offsetX, Screen.height - 30*ratio, wLabel*ratio, hLabel*ratio));
    GUI.Label(new Rect(0, 0, wLabel*ratio, hLabel*ratio), string.Empty);
    GUILayout.BeginHorizontal();
    GUILayout.Label(string.Empty, new GUILayoutOption[] {GUILayout.Width(25f*ratio)});
    GUILayout.Label(new GUIContent(playersCount.ToString() + " Online"), this.onlineLabelStyle, new GUILayoutOption[]{GUILayout.Height(30*ratio), GUILayout.Width(80*ratio)});
    GUILayout.Label(string.Empty, new GUILayoutOption[] {GUILayout.Width(25f*ratio)});
    GUILayout.EndHorizontal();
    GUI.EndGroup();

  }

  /// <summary>
  /// Matchmaking step one. It asks Photon for any open room whose custom properties equal this
  /// tournament id and level 0 and whose size is tournament.Players. Random.value lies in [0, 1],
  /// so newId ends between 2 and 100002. Any exception here is swallowed.
  /// </summary>
  private void OnJoinedLobby() {
    msg = "lobby";
    try {
      Hashtable roomFilter = new Hashtable();
      roomFilter.Add("tournament", tournament.TournamentId);
      roomFilter.Add("level", 0);

      byte maxPlayers = (byte) tournament.Players;
      PhotonNetwork.JoinRandomRoom(roomFilter, maxPlayers);
      newId = Mathf.RoundToInt((UnityEngine.Random.value * 100000f) + 2f);
    } catch {    
    }
  }

  /// <summary>
  /// Photon calls this when no matching room was found. The new room is visible and open and
  /// carries the same two properties the search filters on; the string array names those keys for
  /// the room's lobby listing. This lets the next searching client's JoinRandomRoom find it.
  /// </summary>
  private void OnPhotonRandomJoinFailed() {
    String[] expectedPlayerProperties = { "tournament", "level" };
    Hashtable roomProps = new Hashtable();
    roomProps.Add("tournament", tournament.TournamentId);
    roomProps.Add("level", 0);
    byte maxPlayers = (byte) tournament.Players;
    PhotonNetwork.CreateRoom(roomName + Guid.NewGuid().ToString("N"), true, true, maxPlayers, roomProps,
        expectedPlayerProperties);
    newId = 1;
    
    created = true;
  }

  /// <summary>
  /// The creator joins an empty room, gets id 1 and sends nothing yet. A client that fills the room
  /// gets id 2 and sends its stats straight away.
  /// </summary>
  private void OnJoinedRoom() {
    this.roomJoined = true;

    PlayerDefinition pd = PreferencesManager.PlayerDefinition;
    this.player = new GLPlayer(
        PhotonNetwork.playerList.Length, pd.hitLvl, pd.defenseLvl, pd.kickLvl, pd.specialLvl,
        pd.fillClr, pd.outlineClr, pd.specialSkillId, pd.hatEqupId, pd.shortsEqupId, pd.glowesEqupId, pd.bootsEqupId, pd.nick, pd.lvl, overallProgress.gamesWon, overallProgress.gamesLost);
    this.players.Add(this.player.PlayerId, this.player);
    this.state = LoadingState.WAITING_FOR_SECOND_PLAYER;

    if (this.state == LoadingState.WAITING_FOR_SECOND_PLAYER
        && PhotonNetwork.playerList.Length == this.tournament.Players) {
      this.state = LoadingState.WAITING_FOR_INFO;
      Vector3 fillClr = new Vector3(player.ColorFill.r, player.ColorFill.g, player.ColorFill.b);
      Vector3 outlineClr = new Vector3(player.ColorOutline.r, player.ColorOutline.g, player.ColorOutline.b);
      this.photonView.RPC("SetupFight", PhotonTargets.Others, this.nextScreen,
          this.player.PlayerId, this.player.HitLvl, this.player.DefenseLvl, this.player.SpeedLvl, this.player.SpecialLvl,
          fillClr, outlineClr, this.player.SpecialSkillId, this.player.hatId, this.player.shortsId, this.player.glovesId, this.player.bootsId, this.player.Name, this.player.Level, overallProgress.gamesWon, overallProgress.gamesLost);
    }
  }

  /// <summary>
  /// Reached on the creator when the opponent joins. Its own stats go out once, guarded by the
  /// state check.
  /// </summary>
  private void OnPhotonPlayerConnected() {
    if (this.state == LoadingState.WAITING_FOR_SECOND_PLAYER
        && PhotonNetwork.playerList.Length == this.tournament.Players) {
      this.state = LoadingState.WAITING_FOR_INFO;
      Vector3 fillClr = new Vector3(player.ColorFill.r, player.ColorFill.g, player.ColorFill.b);
      Vector3 outlineClr = new Vector3(player.ColorOutline.r, player.ColorOutline.g, player.ColorOutline.b);
      this.photonView.RPC("SetupFight", PhotonTargets.Others, this.nextScreen,
          this.player.PlayerId, this.player.HitLvl, this.player.DefenseLvl, this.player.SpeedLvl, this.player.SpecialLvl,
          fillClr, outlineClr, this.player.SpecialSkillId, this.player.hatId, this.player.shortsId, this.player.glovesId, this.player.bootsId, this.player.Name, this.player.Level, overallProgress.gamesWon, overallProgress.gamesLost);
    }
  }

  private void OnFailedToConnectToPhoton() {
    failedConnection = true;
  }
  
  private void OnConnectionFail() {
    failedConnection = true;
  }

  /// <summary>
  /// Unlike the friend flow, the level argument is not used here, so nextScreen stays as
  /// ScreenManager set it.
  /// </summary>
  [RPC]
  private void SetupFight(string level, int playerId,
      int hitLvl, int defenseLvl, int speedLvl, int specialLvl,
      Vector3 fillClr, Vector3 outlineClr, int specialSkillId, int hatEqupId, int shortsEqupId, int glovesEqupId, int bootsEqupId, string name, int lvl, int wons, int looses) {
    // A duplicate id makes Dictionary.Add throw. The throw is swallowed, and the opponent field
    // still holds the new fighter.
    try {
      this.opponent = new GLPlayer(playerId, hitLvl, defenseLvl, speedLvl, specialLvl,
          new Color(fillClr.x, fillClr.y, fillClr.z), new Color(outlineClr.x, outlineClr.y, outlineClr.z), specialSkillId, hatEqupId, shortsEqupId, glovesEqupId, bootsEqupId, name, lvl, wons, looses);
      this.players.Add(this.opponent.PlayerId, opponent);
    } catch {}
    
    // With both fighters stored, the count matches the tournament size, and Update starts loading.
    if (this.players.Count == this.tournament.Players) {
      this.state = LoadingState.LOADING;
    }
  }

  private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
  }

  [RPC]
  public void RPCReady() {
  }

  /// <summary>
  /// Pausing drops the Photon connection and returns to the menu's ONLINE state without reporting a
  /// cancel.
  /// </summary>
  public void OnApplicationPause(bool pauseStatus) {
    if (pauseStatus) {
      PhotonNetwork.Disconnect();
      ScreenManager.LoadLevel("Menu", new object[] { (int) MainMenuScreenScript.StateType.ONLINE });
    } 
  }
  #endregion
}

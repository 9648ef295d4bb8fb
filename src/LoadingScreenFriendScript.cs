/*
 * Gets two friends into one hidden Photon room and starts their friend fight once both fighters
 * are known. The inviting side (createdRoom) connects in Start and creates the room after the
 * lobby is joined. The invited side waits in Update for FriendConnectionManager to supply a room
 * id, then connects and joins that room by name. When the room holds tournament.Players players,
 * each side sends its own fighter stats with the SetupFriendFight RPC, and the receiver moves
 * state to LOADING. Update then hands both fighters and the game options to the next level. Photon
 * failures, the manager's failure flag or a 30 second timeout switch the GUI to a back-to-menu
 * button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenFriendScript : Photon.MonoBehaviour {
  /// <summary>
  /// The state starts at PENDING (the default value). OnJoinedRoom sets WAITING_FOR_SECOND_PLAYER,
  /// a full room sets WAITING_FOR_INFO once own stats are sent, and SetupFriendFight sets LOADING
  /// when every slot has a fighter.
  /// </summary>
  public enum LoadingState {
    PENDING,
    WAITING_FOR_SECOND_PLAYER,
    WAITING_FOR_INFO,
    LOADING
  }

  /// <summary>
  /// Prefix of a created room's name. OnJoinedLobby appends a fresh Guid in "N" format, which is 32
  /// hex digits with no hyphens, so each created room gets its own name.
  /// </summary>
  private const string roomName = "StreetFightingRoom";
  
  public GUISkin Skin;
  public GUIStyle labelStyle;
  public string msg = "msg";
  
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
  private bool createdRoom = false;
  
  private bool specialSkillsEnabled;
  private bool arcadeModeEnabled;

  private float ratio;
  private LoadingState state;
  
  /// <summary>
  /// Makes sure the invited side starts its Photon connection only once, even though Update sees a
  /// non-null roomId every frame.
  /// </summary>
  private bool roomRequestJoined = false;
  /// <summary>
  /// Taken from ScreenManager.Args[1]. Update overwrites it from FriendConnectionManager whenever
  /// the manager holds a room id, and the creator replaces it with a generated name in
  /// OnJoinedLobby.
  /// </summary>
  private string roomId;
  
  /// <summary>
  /// Once set, it is never cleared on this screen. It swaps the loading text for the failure text
  /// and shows the back button.
  /// </summary>
  private bool failedConnection = false;
 
  #region Public methods
  #endregion

  #region Unity methods
  /// <summary>
  /// ScreenManager.Args is read by position: [0] createdRoom, [1] roomId, [2] arcade mode, [3]
  /// special skills, [4] next screen name. A missing entry or a different type throws here. The
  /// tournament is always the first one that TournamentsManager offers.
  /// </summary>
  private void Awake() {
    this.tournament = TournamentsManager.AvailableTournaments()[0];
    this.createdRoom = (bool)ScreenManager.Args[0];
    this.roomId = (string)ScreenManager.Args[1];
    this.nextScreen = (string)ScreenManager.Args[4];
    this.overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();
    this.players = new Dictionary<int, GLPlayer>();

    this.specialSkillsEnabled = (bool)ScreenManager.Args[3];
    this.arcadeModeEnabled = (bool)ScreenManager.Args[2];
  }
  
  private void Start() {
    this.ratio = ScreenHelper.GetScreenRatio();
    labelStyle.fontSize = Mathf.RoundToInt(16 * this.ratio);
    Skin.label.fontSize = Mathf.RoundToInt(18 * this.ratio);

    // Only the creator connects here; the invited side connects from Update once it knows the room
    // id. Disconnecting first drops any earlier Photon session, so the connection starts fresh
    // with the "1.1" version string used by both sides.
    if (createdRoom) {
      PhotonNetwork.Disconnect();
      PhotonNetwork.NetworkStatisticsEnabled = true;
      PhotonNetwork.ConnectUsingSettings("1.1");
    }

    this.players.Clear();
    // Keeps the device from dimming or sleeping while the players wait.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    // This replaces the label size set a few lines above. For example, a ratio of 1.5 gives labels
    // 16 × 1.5 × 0.8 = 19.2 → 19 and buttons 20 × 1.5 × 0.8 = 24.
    float fontScale = 0.8f;
    Skin.label.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio() * fontScale);
    Skin.button.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio() * fontScale);
  }

  private void Update() {
    // A room id from the manager takes precedence over the one passed in Args, and it is re-read
    // each frame.
    if(FriendConnectionManager.Instance.RoomId != null) {
      roomId = FriendConnectionManager.Instance.RoomId;
    }
    // This branch runs only for the invited side and only once. It also takes the inviter's arcade
    // and specials choices from the manager, replacing the values from Args, so both sides fight
    // with the same options.
    if(roomId != null && !roomRequestJoined && !createdRoom) {
      roomRequestJoined = true;
      arcadeModeEnabled = FriendConnectionManager.Instance.ArcadeModeEnabled;
      specialSkillsEnabled = FriendConnectionManager.Instance.SpecialsEnabled;
      PhotonNetwork.NetworkStatisticsEnabled = true;
      PhotonNetwork.Disconnect();
      PhotonNetwork.ConnectUsingSettings("1.1");
      Debug.Log("CONNECTED PHOTON");
    }

    // The next level loads only after SetupFriendFight has set LOADING and the level is fully
    // streamed (progress 1). Arguments are positional: game type, arcade, specials, own fighter,
    // opponent, all fighters by id, level name, tournament.
    if (state == LoadingState.LOADING && Application.GetStreamProgressForLevel(this.nextScreen) == 1) {
      ScreenManager.LoadLevel(nextScreen, new object[] {
          (int) OutcomeScreenScript.GameType.FRIEND_MULTIPLAYER,
          arcadeModeEnabled,
          specialSkillsEnabled,
          this.player,
          this.opponent,
          this.players,
          this.nextScreen,
          this.tournament});
    }
    // After 30 seconds on this screen the failure view is shown, whatever the connection is doing.
    if(Time.timeSinceLevelLoad > 30f) {
      failedConnection = true;
    }
  }

  /// <summary>
  /// Draws a 300×200 area centred on the screen and scaled by ratio. It holds the status text, the
  /// back button once the connection has failed, and an empty label that keeps the layout height.
  /// </summary>
  public void OnGUI() {
    GUI.skin = Skin;
    
    // A failure reported by the friend connection channel is copied into the local flag. It then
    // stays set even if the manager's flag later clears.
    if (FriendConnectionManager.Instance.ConnectionFailed)
      failedConnection = true;
    
    GUI.color = new Color(1, 1, 1, 1);
    GUILayout.BeginArea(new Rect((Screen.width / 2) - 150 * ratio, Screen.height / 2 - 100 * ratio , 300 * ratio, 200 * ratio));
    string dott = "Loading game";
    if (failedConnection) {
      GUI.color = new Color(0.93f, 1f, 0);
      dott = "Connection failed.";
    }
    else {
      // Adds one to three dots, changing once per second. For example, at 7.4 s, 7 % 3 + 1 = 2
      // gives "Loading game..".
      int numDot = (int)(Time.realtimeSinceStartup) % 3 + 1;
      for (int i = 0; i < numDot; i++) {
        dott += ".";
      }
    }
    GUILayout.Label(dott, new GUILayoutOption[]{GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio)});
    
    GUI.color = new Color(1, 1, 1, 1);
    GUILayout.Space(10 * ratio);    
    if(failedConnection) {
      // Closes both the Photon and the friend channel connections and reports the error. It then
      // returns to the menu's ONLINE state.
      if (GUILayout.Button("Back to menu", new GUILayoutOption[]{GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)})) {
        PhotonNetwork.Disconnect();
        FriendConnectionManager.Instance.Disconnect();
        InfinarioController.Instance.ReportInvitationErrorGame();
        ScreenManager.LoadLevel("Menu", new object[] { (int) MainMenuScreenScript.StateType.ONLINE });
      }
    }
    GUILayout.Space(10 * ratio);
    
    GUILayout.Label(String.Empty, new GUILayoutOption[]{GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio)});
    GUILayout.EndArea();
    
    Debug.Log(state);
  }

  /// <summary>
  /// Photon callback after connecting. The creator makes a room that is open but, through the false
  /// visibility flag of this overload, not listed, so only someone given the name can join. The
  /// size comes from tournament.Players cast to byte. The invited side joins by the exact name it
  /// received.
  /// </summary>
  private void OnJoinedLobby() {
    Debug.Log("LOBBY JOINED");
    if(createdRoom) {
      byte maxPlayers = (byte) tournament.Players;
      this.roomId = roomName + Guid.NewGuid().ToString("N");
      PhotonNetwork.CreateRoom(this.roomId, false, true, maxPlayers);
      this.newId = 1;
    }
    else {
      PhotonNetwork.JoinRoom(roomId);
    }
  }

  /// <summary>
  /// The fighter's id is the room's player count at join time: the creator gets 1 and the joiner 2.
  /// The saved kickLvl fills the slot that is later read back as SpeedLvl. Both sides then push the
  /// room id, region, level and options to the friend channel.
  /// </summary>
  private void OnJoinedRoom() {
    Debug.Log("ROOM JOINED");
    this.roomJoined = true;

    PlayerDefinition pd = PreferencesManager.PlayerDefinition;
    this.player = new GLPlayer(
        PhotonNetwork.playerList.Length, pd.hitLvl, pd.defenseLvl, pd.kickLvl, pd.specialLvl,
        pd.fillClr, pd.outlineClr, pd.specialSkillId, pd.hatEqupId, pd.shortsEqupId, pd.glowesEqupId, pd.bootsEqupId, pd.nick, pd.lvl, overallProgress.gamesWon, overallProgress.gamesLost);
    this.players.Add(this.player.PlayerId, this.player);
    this.state = LoadingState.WAITING_FOR_SECOND_PLAYER;

    FriendConnectionManager.Instance.SendRoomId(roomId);
    FriendConnectionManager.Instance.SendServerRegion("us");
    FriendConnectionManager.Instance.SendLevelId(tournament.TournamentId);
    FriendConnectionManager.Instance.SendArcadeMode(arcadeModeEnabled);
    FriendConnectionManager.Instance.SendSpecials(specialSkillsEnabled);

    // The joiner finds the room already full and sends its stats at once. The creator instead
    // sends from OnPhotonPlayerConnected when the second player arrives, so each side sends once.
    // Colours travel as Vector3 without alpha and are rebuilt in SetupFriendFight.
    if (this.state == LoadingState.WAITING_FOR_SECOND_PLAYER
        && PhotonNetwork.playerList.Length == this.tournament.Players) {
      this.state = LoadingState.WAITING_FOR_INFO;
      Vector3 fillClr = new Vector3(player.ColorFill.r, player.ColorFill.g, player.ColorFill.b);
      Vector3 outlineClr = new Vector3(player.ColorOutline.r, player.ColorOutline.g, player.ColorOutline.b);
      this.photonView.RPC("SetupFriendFight", PhotonTargets.Others, this.nextScreen,
          this.player.PlayerId, this.player.HitLvl, this.player.DefenseLvl, this.player.SpeedLvl, this.player.SpecialLvl,
          fillClr, outlineClr, this.player.SpecialSkillId, this.player.hatId, this.player.shortsId, this.player.glovesId, this.player.bootsId, this.player.Name, this.player.Level, overallProgress.gamesWon, overallProgress.gamesLost);
    }
  }

  /// <summary>
  /// Fires on players already in the room when someone joins. The state check stops a second send
  /// once WAITING_FOR_INFO is reached.
  /// </summary>
  private void OnPhotonPlayerConnected() {
    if (this.state == LoadingState.WAITING_FOR_SECOND_PLAYER
        && PhotonNetwork.playerList.Length == this.tournament.Players) {
      this.state = LoadingState.WAITING_FOR_INFO;
      Vector3 fillClr = new Vector3(player.ColorFill.r, player.ColorFill.g, player.ColorFill.b);
      Vector3 outlineClr = new Vector3(player.ColorOutline.r, player.ColorOutline.g, player.ColorOutline.b);
      this.photonView.RPC("SetupFriendFight", PhotonTargets.Others, this.nextScreen,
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
  /// Runs on the receiving side with the sender's fighter data, in the same order as the RPC call.
  /// </summary>
  [RPC]
  private void SetupFriendFight(string level, int playerId,
      int hitLvl, int defenseLvl, int speedLvl, int specialLvl,
      Vector3 fillClr, Vector3 outlineClr, int specialSkillId, int hatEqupId, int shortsEqupId, int glovesEqupId, int bootsEqupId, string name, int lvl, int wons, int looses) {
    // The invited side fights in the level the inviter chose, which the inviter sends here.
    if (!createdRoom) {
      this.nextScreen = level;
    }
    // Dictionary.Add throws on an id that is already present; the empty catch swallows it and
    // keeps the earlier entry. The opponent field is assigned before Add, so it still holds the
    // new fighter.
    try {
      this.opponent = new GLPlayer(playerId, hitLvl, defenseLvl, speedLvl, specialLvl,
          new Color(fillClr.x, fillClr.y, fillClr.z), new Color(outlineClr.x, outlineClr.y, outlineClr.z), specialSkillId, hatEqupId, shortsEqupId, glovesEqupId, bootsEqupId, name, lvl, wons, looses);
      this.players.Add(this.opponent.PlayerId, opponent);
    } catch {}
    
    // For a two-player tournament, the own entry plus the opponent makes 2, which starts loading
    // in Update.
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
  /// Going to the background ends the attempt: both connections close and the menu is loaded in its
  /// ONLINE state.
  /// </summary>
  public void OnApplicationPause(bool pauseStatus) {
    if (pauseStatus) {
      failedConnection = true;
      FriendConnectionManager.Instance.Disconnect();
      PhotonNetwork.Disconnect();
      ScreenManager.LoadLevel("Menu", new object[] { (int) MainMenuScreenScript.StateType.ONLINE });
    } 
  }

  #endregion
}

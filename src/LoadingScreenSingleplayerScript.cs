/*
 * Sets up an offline fight against up to three computer opponents and loads the fight level once
 * it is streamed. Awake reads seven positional ScreenManager.Args. Start creates the local
 * fighter, either from the saved player definition or as a default fighter with the chosen special
 * skill. It then adds one opponent for each positive difficulty id, with stats scaled from the
 * local fighter by calculateSkill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenSingleplayerScript : MonoBehaviour {
  public enum LoadingState {
    PENDING, WAITING_FOR_SECOND_PLAYER, WAITING_FOR_INFO, LOADING
  }

  public GUISkin Skin;
  
  private string nextScreen;
  private int connectedPlayers = 0;
  private GLPlayer player;
  private MultiplayerTournamentProgress progress;
  private Dictionary<int, GLPlayer> players;
  private object[] argsReceived;
  private bool useMyPlayer;
  private bool specialSkillsEnabled;
  private int skillId;
  private bool arcadeModeEnabled;
  /// <summary>
  /// The initial 1 is always replaced by Args[4] in Awake.
  /// </summary>
  private int difficultyId1 = 1;
  private int difficultyId2;
  private int difficultyId3;
  
  private float ratio;
  #region Public methods
  #endregion

  #region Unity methods
  
  /// <summary>
  /// Args order: [0] use saved fighter, [1] special skills, [2] skill id for the default fighter,
  /// [3] arcade mode, [4]–[6] difficulty of opponents 1–3. A missing index or a wrong type throws.
  /// </summary>
  private void Awake() {
    this.nextScreen = ScreenManager.NextScreen;
    this.players = new Dictionary<int, GLPlayer>();
    this.argsReceived = ScreenManager.Args;
    this.useMyPlayer = (bool)argsReceived[0];
    this.specialSkillsEnabled = (bool)argsReceived[1];
    this.skillId = (int)argsReceived[2];
    this.arcadeModeEnabled = (bool)argsReceived[3];
    this.difficultyId1 = (int)argsReceived[4];
    this.difficultyId2 = (int)argsReceived[5];
    this.difficultyId3 = (int)argsReceived[6];
  }
  
  private void Start() {
    this.ratio = ScreenHelper.GetScreenRatio();
    // With the saved definition, the kickLvl value fills the slot read back as SpeedLvl. The
    // default fighter has level 1 in every stat and no equipment.
    if(useMyPlayer) {
      PlayerDefinition playerDef = PreferencesManager.PlayerDefinition;
      this.player = new GLPlayer(1,
          playerDef.hitLvl, playerDef.defenseLvl, playerDef.kickLvl, playerDef.specialLvl,
          playerDef.fillClr, playerDef.outlineClr, playerDef.specialSkillId, playerDef.hatEqupId, playerDef.shortsEqupId, playerDef.glowesEqupId, playerDef.bootsEqupId, playerDef.nick);
    } else {
      this.player = new GLPlayer(1, 1, 1, 1, 1,
          Color.white, Color.black, this.skillId, 0, 0, 0, 0, "YOU");
    }
    // The local fighter always has id 1 and opponents have 2, 3 and 4 by slot, so the dictionary
    // keys never collide.
    this.players.Add(this.player.PlayerId, this.player);

    // Next(3) yields 0, 1 or 2, so each opponent gets one of three special skills at random.
    System.Random random = new System.Random();
    // A difficulty of 0 or less leaves that opponent slot out. For example, difficulties 2, 0, 3
    // give opponents with ids 2 and 4 only.
    if (difficultyId1 > 0) {
      int skill1 = random.Next(3);
      GLPlayer opponent1 = new GLPlayer(2,
          calculateSkill(difficultyId1), calculateSkill(difficultyId1), calculateSkill(difficultyId1), calculateSkill(difficultyId1),
          Color.grey, Color.black, skill1, 0, 0, 0, 0, "OPPONENT 1");
      this.players.Add(opponent1.PlayerId, opponent1);
      opponent1.DifficultyLvl = difficultyId1;
    }
    if (difficultyId2 > 0) {
      int skill2 = random.Next(3);
      GLPlayer opponent2 = new GLPlayer(3,
          calculateSkill(difficultyId2), calculateSkill(difficultyId2), calculateSkill(difficultyId2), calculateSkill(difficultyId2),
          Color.cyan, Color.black, skill2, 0, 0, 0, 0, "OPPONENT 2");
      this.players.Add(opponent2.PlayerId, opponent2);
      opponent2.DifficultyLvl = difficultyId2;
    }
    if (difficultyId3 > 0) {
      int skill3 = random.Next(3);
      GLPlayer opponent3 = new GLPlayer(4,
          calculateSkill(difficultyId3), calculateSkill(difficultyId3), calculateSkill(difficultyId3), calculateSkill(difficultyId3),
          Color.yellow, Color.black, skill3, 0, 0, 0, 0, "OPPONENT 3");
      this.players.Add(opponent3.PlayerId, opponent3);
      opponent3.DifficultyLvl = difficultyId3;
    }

    float fontScale = 0.8f;
    Skin.label.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio() * fontScale);
    Skin.button.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio() * fontScale);
  }

  /// <summary>
  /// No waiting on other players: the level loads as soon as streaming reports 1.
  /// </summary>
  private void Update() {
    if (Application.GetStreamProgressForLevel(this.nextScreen) == 1) {
      ScreenManager.LoadLevel(nextScreen, new object[] {
          (int) OutcomeScreenScript.GameType.SINGLE_PLAYER,
          this.player,
          this.players,
          this.specialSkillsEnabled,
          this.arcadeModeEnabled,
          this.nextScreen
      });
    }
  }

  void OnGUI() {
    GUI.skin = Skin;
    GUILayout.BeginArea(new Rect((Screen.width / 2) - 130 * ratio, Screen.height / 2 - 30 * ratio , 260 * ratio, 60 * ratio));
    String dott = "Loading";
    int numDot = (int)(Time.realtimeSinceStartup) % 3 + 1;
    for (int i = 0; i < numDot; i++) {
      dott += ".";
    }
    GUILayout.Label(dott, new GUILayoutOption[]{GUILayout.Height(57 * ratio)});
    GUILayout.EndArea();
  }

  /// <summary>
  /// Opponent stats come from the rounded mean of the local fighter's four stats. With stats 4, 5,
  /// 6, 5 the mean is 5, so difficulty 1 gives 3, 2 gives 5, 3 gives 8, 4 gives 11, and any other
  /// value d gives 2d − 4 + 5 (d = 5 → 11). Low means can give zero or negative values.
  /// </summary>
  int calculateSkill(int difficulty) {
    float av = (player.HitLvl + player.DefenseLvl + player.SpeedLvl + player.SpecialLvl) / 4f;
    if (difficulty == 1) {
      return Mathf.RoundToInt(av) - 2;
    }
    if (difficulty == 2) {
      return Mathf.RoundToInt(av);
    }
    if (difficulty == 3) {
      return Mathf.RoundToInt(av) + 3;
    }
    if (difficulty == 4) {
      return Mathf.RoundToInt(av) + 6;
    }
    return difficulty * 2 - 4 + Mathf.RoundToInt(av);
  }

  #endregion
}

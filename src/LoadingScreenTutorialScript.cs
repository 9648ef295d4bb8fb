/*
 * Starts the tutorial, or the menu once the tutorial is finished, after the target level has
 * streamed. It reads and saves the player definition, chooses the level from tutorialStage, and
 * builds a fixed practice fighter. The fighter is passed on with flags derived from the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenTutorialScript : MonoBehaviour {
  public enum LoadingState {
    PENDING,
    WAITING_FOR_SECOND_PLAYER,
    WAITING_FOR_INFO,
    LOADING
  }
  public GUISkin Skin;
  
  private GLPlayer player;
  private MultiplayerTournamentProgress progress;
  private Dictionary<int, GLPlayer> players;

  private float ratio;
  private string nextScreen;

  private PlayerDefinition playerDef;
  #region Public methods
  #endregion

  #region Unity methods
  private void Awake() {
    // The definition is saved right after reading, so it is stored before the tutorial starts.
    this.playerDef = PreferencesManager.PlayerDefinition;
    PreferencesManager.SavePlayerDefinition();
    // A stage of 5 or more sends the player to Menu; any lower stage loads Tutorial1.
    if(this.playerDef.tutorialStage >= 5) {
      this.nextScreen = "Menu";
    }
    else {
      this.nextScreen = "Tutorial1";
    }
    this.players = new Dictionary<int, GLPlayer>();
  }
  
  private void Start() {
    // Fixed practice fighter: id 1, level 3 in every stat, no special skill or equipment.
    this.player = new GLPlayer(1, 3, 3, 3, 3, Color.white, Color.black, 0, 0, 0, 0, 0, "YOU");
    this.players.Add(this.player.PlayerId, this.player);

    this.ratio = ScreenHelper.GetScreenRatio();
    // This size is replaced at once by the scaled size set below.
    Skin.label.fontSize = Mathf.RoundToInt(20 * this.ratio);

    float fontScale = 0.8f;
    Skin.label.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio() * fontScale);
    Skin.button.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio() * fontScale);
  }

  private void Update() {
    // The flags depend only on the stage. For example, stage 3 gives false, true, 3, false, and
    // stage 1 gives true, true, 1, true.
    if (Application.GetStreamProgressForLevel(nextScreen) == 1) {
      ScreenManager.LoadLevel(this.nextScreen, new object[] { 
          (int) OutcomeScreenScript.GameType.TUTORIAL,
          this.player,
          this.players,
          this.playerDef.tutorialStage != 3,
          this.playerDef.tutorialStage != 4,
          this.playerDef.tutorialStage,
          this.playerDef.tutorialStage < 2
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
  /// Same formula as the fallback case in the single-player screen. With this fighter's stats all
  /// at 3, difficulty 2 gives 2 × 2 − 4 + 3 = 3.
  /// </summary>
  int calculateSkill(int difficulty) {
    float av = (player.HitLvl + player.DefenseLvl + player.SpeedLvl + player.SpecialLvl) / 4f;
    return difficulty * 2 - 4 + Mathf.RoundToInt(av);
  }

  #endregion
}

/*
 * Main multiplayer menu screen: shows the player's level, XP, skill levels and win/loss record,
 * and links to the skills, customization, equipment, coins and league screens. The constructor
 * loads overall and per-tournament progress from PreferencesManager, marks which tournaments are
 * unlocked and available, then calls OnScreenChanged, which spawns a preview ragdoll dressed in
 * the player's colors and gear and checks for a level-up. LeftColumn and RightColumn draw the two
 * halves of the menu, and OnScreenLeave destroys the ragdoll that OnScreenChanged created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class TournamentSelectionScreen : MenuScreen {

    /// <summary>
    /// The constructor sets Available only for tournaments at list positions 1 to AVAILABLE_LEVELS.
    /// </summary>
    public static int AVAILABLE_LEVELS = 4;

    private MultiplayerTournamentProgress overallProgress;

    private List<GLTournament> tournaments = new List<GLTournament>();
    /// <summary>
    /// Holds one progress entry per tournament, in the same order as tournaments; the constructor
    /// allows an entry to be null.
    /// </summary>
    private ArrayList progresses = new ArrayList();
    private int selectedTournament = 0;
    private GameObject playerGameObject;
    private GUIStyle emptyStyle = new GUIStyle();

    public TournamentSelectionScreen() {
        overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();

        tournaments = TournamentsManager.AvailableTournaments();
        int index = 0;
        foreach (var tournament in tournaments) {
            MultiplayerTournamentProgress progress = PreferencesManager.LoadMultiplayerTournamentProgress(tournament.TournamentId);
            progresses.Add(progress);
            // 1-based, as on the other screens: index 1 is the first tournament.
            index++;
            // A tournament is unlocked if it is the first, or if its own saved progress shows at
            // least one completion; for example, the third tournament with
            // tournamentCompletedTimes 2 is unlocked even when the second is not.
            if (index == 1 || (progress != null && progress.tournamentCompletedTimes > 0)) {
                tournament.Unlocked = true;
            }
            if (index <= AVAILABLE_LEVELS) {
                tournament.Available = true;
            }
        }
        OnScreenChanged();
    }

    protected override void OnScreenChanged() {
        // Each call creates a new ragdoll at x = 3 and keeps only the latest one in
        // playerGameObject, which OnScreenLeave destroys.
        playerGameObject = GameObject.Instantiate(Resources.Load("RagdollPhotonColor4", typeof(GameObject)), new Vector3(3, 0, 0), new Quaternion()) as GameObject;
        playerGameObject.name = UnityEngine.Random.value.ToString();
        // The appearance is applied by SendMessage, so a component on the prefab must define each
        // of these methods with a matching parameter; SendMessage reports an error when no
        // receiver exists.
        playerGameObject.SendMessage("SetFillColor", playerDef.fillClr);
        playerGameObject.SendMessage("SetOutlineColor", playerDef.outlineClr);
        playerGameObject.SendMessage("SetHats", playerDef.hatEqupId);
        playerGameObject.SendMessage("SetGloves", playerDef.glowesEqupId);
        playerGameObject.SendMessage("SetShorts", playerDef.shortsEqupId);
        // The level-up check runs each time OnScreenChanged runs, so XP earned elsewhere can bring
        // up the level-up popup here.
        checkLevelUp();
    }

    protected override void LeftColumn() {
        // The XP label shows current/next, e.g. " 420/500" when calculateNextLevelXp returns 500
        // for the current level; the value is rounded for display only.
        var levelXp = Mathf.RoundToInt(GLCostCalculator.calculateNextLevelXp(playerDef.lvl));
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent(" " + playerDef.lvl, i_level), Menu.Instance.frameStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" " + playerDef.ptsXP + "/" + levelXp, i_xp), Menu.Instance.frameStyle, GUILayout.Width(150 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.EndHorizontal();
        GUILayout.Space(10 * ratio);

        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent("" + playerDef.hitLvl, i_attack), Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent("" + playerDef.defenseLvl, i_defense), Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent("" + playerDef.specialLvl, i_special), Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent("" + playerDef.kickLvl, i_kick), Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        if (GUILayout.Button("Skills", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            NextScreen(new SkillsScreen(), this);
        }

        GUILayout.Space(10 * ratio);
        if (GUILayout.Button("Customize", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            NextScreen(new ColorScreen(), this);
        }

        GUILayout.Space(10 * ratio);
        if (GUILayout.Button("accessories", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            NextScreen(new EquipmentsScreen(), this);
        }

        GUILayout.Space(10 * ratio);
        // PRO players get an empty label of the same 57-unit height, so the column keeps its
        // height whichever branch is drawn.
        if (playerDef.hasPro) {
            GUILayout.Label(string.Empty, emptyStyle, GUILayout.Height(57 * ratio));
        } else {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Remaining" + "\n" + "online matches today: " + playerDef.remainingMatches, Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.Space(10 * ratio);
            if (GUILayout.Button("PRO", Menu.instance.greyButtonStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio))) {
                NextScreen(new CoinsScreen(), this);
            }
            GUILayout.EndHorizontal();
        }
    }

    protected override void RightColumn() {
        GUILayout.BeginHorizontal();
        GUILayout.Label(new GUIContent(" " + overallProgress.gamesWon, i_wins), Menu.Instance.frameStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" " + overallProgress.gamesLost, i_looses), Menu.Instance.frameStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" " + playerDef.money, i_coins), Menu.Instance.frameStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);
        // Three empty 57-high rows match the left column's three buttons, so the League button
        // lines up with the PRO row.
        GUILayout.Label(string.Empty, emptyStyle, GUILayout.Height(57 * ratio));

        GUILayout.Space(10 * ratio);
        GUILayout.Label(string.Empty, emptyStyle, GUILayout.Height(57 * ratio));

        GUILayout.Space(10 * ratio);
        GUILayout.Label(string.Empty, emptyStyle, GUILayout.Height(57 * ratio));

        GUILayout.Space(10 * ratio);
        if (GUILayout.Button("League", Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            NextScreen(new TournamentProgressScreen(), this);
        }

        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
        // The empty label takes the free width, pushing the icon buttons to the right end of the
        // row.
        GUILayout.Label(string.Empty);
        if (GUILayout.Button(i_leaderboard, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
            // Authentication finishes in a callback: only on success is the leaderboard shown and
            // the signed-in flag saved, and a failure does nothing.
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    Social.ShowLeaderboardUI();
                    playerDef.signedInGPS = true;
                    PreferencesManager.SavePlayerDefinition();
                }
            });
        }
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(i_achievements, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    Social.ShowAchievementsUI();
                    playerDef.signedInGPS = true;
                    PreferencesManager.SavePlayerDefinition();
                }
            });
        }
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
            PreviousScreen();
        }
        GUILayout.EndHorizontal();
    }

    protected override void OnScreenLeave() {
        // Destroys only the ragdoll from the latest OnScreenChanged call.
        GameObject.Destroy(playerGameObject);
    }

    private void checkLevelUp() {
        var levelupWindow = this.levelupWindow as LevelUpWindow;
        // The check is strict and raises at most one level per call: if the next level needs 500
        // XP, 501 XP moves level 3 to 4 and shows the popup with 4, while exactly 500 changes
        // nothing.
        if (playerDef.ptsXP > GLCostCalculator.calculateNextLevelXp(playerDef.lvl)) {
            playerDef.lvl++;
            levelupWindow.level = playerDef.lvl;
            levelupWindow.Showing = true;
            PreferencesManager.SavePlayerDefinition();
        }
    }

}

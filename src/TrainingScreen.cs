/*
 * Single-player match setup screen: the player picks an unlocked scenario with arrow buttons, an
 * opponent difficulty, and arcade mode, special skills and own-player toggles, then Play loads the
 * matching GamePlayLevel scene with these choices. The constructor loads saved progress per
 * tournament and decides which tournaments are unlocked. LeftColumn and RightColumn draw the two
 * halves and store the choices in fields. progresses and tournaments share indices, and
 * selectedTournament indexes both.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class TrainingScreen : MenuScreen {

    /// <summary>
    /// The constructor marks list positions 1 to 3 as Available.
    /// </summary>
    public static int AVAILABLE_LEVELS = 3;

    private MultiplayerTournamentProgress progress;
    private bool useMyPlayer = false;
    private bool specialSkillsEnabled = false;
    private bool arcadeModeEnabled = false;
    private int skillId = 0;
    private string[] skillsLabels = new string[] { "Energy\nball", "Armor", "Invisibility" };
    private int difficultyId1 = 0;
    private int difficultyId2 = 0;
    private int difficultyId3 = 0;
    private string[] difficultyLabels = new string[] { "Easy", "Medium", "Hard", "Brutal" };
    private int scenario = 0;
    /// <summary>
    /// Number of tournaments the constructor unlocked; the right arrow stops at index
    /// unlockedLevelsCount - 1.
    /// </summary>
    private int unlockedLevelsCount;
    private int unlockedCount;

    private List<GLTournament> tournaments = new List<GLTournament>();
    private List<string> tournamentLabels = new List<string>();
    private ArrayList progresses = new ArrayList();
    private int selectedTournament;

    public TrainingScreen() {
        // OnScreenChanged first sets progress to the overall single-player progress; the loop
        // below then replaces it with the progress of each tournament it unlocks, so the last
        // unlocked one wins.
        OnScreenChanged();
        tournaments = TournamentsManager.AvailableTournaments();
        MultiplayerTournamentProgress prevousProgress = null;
        int index = 0;
        foreach (var tournament in tournaments) {
            MultiplayerTournamentProgress progress = null;
            progress = PreferencesManager.LoadMultiplayerTournamentProgress(tournament.TournamentId);
            progresses.Add(progress);
            index++;
            // Unlocking here depends on the previous tournament, not this one: tournament 2
            // unlocks once tournament 1 has tournamentCompletedTimes above 0, and the first is
            // always unlocked.
            if (index == 1 || (prevousProgress != null && prevousProgress.tournamentCompletedTimes > 0)) {
                this.progress = progress;
                tournament.Unlocked = true;
                unlockedLevelsCount++;
            }
            if (index <= AVAILABLE_LEVELS) {
                tournament.Available = true;
            }
            // Kept for the next iteration's unlock check.
            prevousProgress = progress;
        }
    }

    protected void DoDrawGUI2() {
        // Draws nothing until a progress record has been set.
        if (progress == null) {
            return;
        }

        GUILayout.BeginHorizontal();
        GUILayout.Label("Scenario:");
        scenario = GUILayout.SelectionGrid(scenario, tournamentLabels.ToArray(), unlockedCount);
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Play Match")) {
            var parameters = new object[] { useMyPlayer, specialSkillsEnabled, skillId, arcadeModeEnabled, difficultyId1, difficultyId2, difficultyId3 };
            // Scene names are 1-based, so scenario 0 loads GamePlayLevel1.
            ScreenManager.LoadLevelWithLoadingScreenSingleplayer("GamePlayLevel" + (scenario + 1), parameters);
        }

        useMyPlayer = GUILayout.Toggle(useMyPlayer, "My tournament player");

        specialSkillsEnabled = GUILayout.Toggle(specialSkillsEnabled, "Special skills");
        if (!specialSkillsEnabled) {
            // Disabling GUI here greys out only the skill grid; GUI.enabled is reset right after
            // so later controls stay active.
            GUI.enabled = false;
        }
        skillId = GUILayout.SelectionGrid(skillId, skillsLabels, 3);
        GUI.enabled = true;

        arcadeModeEnabled = GUILayout.Toggle(arcadeModeEnabled, "Arcade mode");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Opponent 1:");
        difficultyId1 = GUILayout.SelectionGrid(difficultyId1, difficultyLabels, 5);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Opponent 2:");
        difficultyId2 = GUILayout.SelectionGrid(difficultyId2, difficultyLabels, 5);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Opponent 3:");
        difficultyId3 = GUILayout.SelectionGrid(difficultyId3, difficultyLabels, 5);
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Back")) {
            PreviousScreen();
        }
    }

    protected override void OnScreenChanged() {
        progress = PreferencesManager.LoadSingleplayerOverallProgress();
    }


    protected override void LeftColumn() {
        // tournaments and progresses are read at the same index; the arrow buttons keep
        // selectedTournament between 0 and unlockedLevelsCount - 1.
        GLTournament tournament = tournaments[selectedTournament];
        MultiplayerTournamentProgress progress = (MultiplayerTournamentProgress)progresses[selectedTournament];

        GUILayout.BeginHorizontal();

        // The left arrow is disabled on the first tournament and the right arrow on the last
        // unlocked one; the Max and Min calls also clamp the index.
        if (selectedTournament == 0) {
            GUI.enabled = false;
        }
        if (GUILayout.Button(i_left, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
            selectedTournament--;
            selectedTournament = Mathf.Max(0, selectedTournament);
        }
        GUI.enabled = true;
        GUILayout.Space(10 * ratio);


        if (selectedTournament == unlockedLevelsCount - 1) {
            GUI.enabled = false;
        }
        if (GUILayout.Button(i_right, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
            selectedTournament++;
            selectedTournament = Mathf.Min(unlockedLevelsCount - 1, selectedTournament);
        }
        GUI.enabled = true;
        GUILayout.Space(10 * ratio);

        GUILayout.Label(tournament.Name, Menu.Instance.frameStyle, GUILayout.Width(126 * ratio), GUILayout.Height(57 * ratio));

        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        var levelStyle = new GUIStyle();
        // The preview image is loaded by TournamentId from Resources on every GUI pass, e.g.
        // Icons/i_level3 for id 3.
        var icon = (Texture2D)Resources.Load("Icons/i_level" + tournament.TournamentId, typeof(Texture2D));
        GUILayout.Label(icon, levelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));

        GUI.enabled = true;

        GUILayout.Space(10 * ratio);

        // Only difficultyId1 is chosen here; the four labels fill one row.
        difficultyId1 = GUILayout.SelectionGrid(difficultyId1, difficultyLabels, 4, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
    }

    protected override void RightColumn() {
        GUILayout.BeginHorizontal();
        arcadeModeEnabled = GUILayout.Toggle(arcadeModeEnabled, string.Empty, GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(ratio * 10f);
        GUILayout.Label("Arcade mode", Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        GUILayout.BeginHorizontal();
        specialSkillsEnabled = GUILayout.Toggle(specialSkillsEnabled, string.Empty, GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(ratio * 10f);
        GUILayout.Label("Special skills", Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        GUILayout.BeginHorizontal();
        useMyPlayer = GUILayout.Toggle(useMyPlayer, string.Empty, GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(ratio * 10f);
        GUILayout.Label("My tournament player", Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.EndHorizontal();

        GUILayout.Space(10 * ratio);

        // The skill grid is disabled when special skills are off or when the player's own
        // tournament player is used.
        if (!specialSkillsEnabled || useMyPlayer) {
            GUI.enabled = false;
        }
        skillId = GUILayout.SelectionGrid(skillId, skillsLabels, 3, Menu.Instance.selectionGridStyle, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
        GUI.enabled = true;

        if (GUILayout.Button("Play", Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            // The difficulty is sent shifted by one, so Easy (index 0) is passed as 1 and Brutal
            // as 4; difficultyId2 and difficultyId3 are passed as stored.
            var parameters = new object[] { useMyPlayer, specialSkillsEnabled, skillId, arcadeModeEnabled, difficultyId1 + 1, difficultyId2, difficultyId3 };
            // The selected list index picks the scene, so index 0 loads GamePlayLevel1.
            ScreenManager.LoadLevelWithLoadingScreenSingleplayer("GamePlayLevel" + (selectedTournament + 1), parameters);
        }

        GUILayout.Space(10f);

        GUILayout.BeginHorizontal();
        GUILayout.Label(string.Empty);
        if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
            PreviousScreen();
        }
        GUILayout.EndHorizontal();
    }

}

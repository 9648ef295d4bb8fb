/*
 * Shows the multiplayer tournament screen: one tournament at a time, with its season record,
 * reward thresholds and the buttons to start a season or play its next match. The constructor
 * loads saved progress for every tournament plus an overall record, decides which tournaments are
 * unlocked and which one to show, then calls OnScreenChanged. That method grants rewards for newly
 * reached thresholds, checks for a level up and, for signed-in players who are online, pushes
 * scores and achievements through the Social and Google Play Games APIs. LeftColumn and
 * RightColumn redraw on each GUI pass, reading the tournaments and progresses lists through the
 * shared selectedTournament index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TournamentProgressScreen : MenuScreen {
	
	/// <summary>
	/// Caps how many tournaments can be browsed: the constructor marks only the first this many as
	/// Available and clamps selectedTournament below it, and the right arrow stops at index
	/// AVAILABLE_LEVELS - 1.
	/// </summary>
	public static int AVAILABLE_LEVELS = 3;
	
	/// <summary>
	/// Achievement ids for SubmitAchievementsProgress: one-shot ones go to Social.ReportProgress
	/// and counted ones to PlayGamesPlatform.IncrementAchievement.
	/// </summary>
	public const string AchWinMatch = "YOUR_ACHIEVEMENT_ID_WIN_A_MATCH";

    public const string AchWin10Games = "YOUR_ACHIEVEMENT_ID_WIN_10_GAMES";

    public const string AchWin100Games = "YOUR_ACHIEVEMENT_ID_WIN_100_GAMES";

    public const string Ach3WinsInRow = "YOUR_ACHIEVEMENT_ID_3_WINS_IN_ROW";

    public const string Ach10WinsInRow = "YOUR_ACHIEVEMENT_ID_10_WINS_IN_ROW";

    public const string AchLevel5 = "YOUR_ACHIEVEMENT_ID_LEVEL_5";

    public const string AchLevel10 = "YOUR_ACHIEVEMENT_ID_LEVEL_10";

    public const string AchComplete = "YOUR_ACHIEVEMENT_ID_COMPLETE_TOURNAMENT";

    public const string AchMedal = "YOUR_ACHIEVEMENT_ID_TOURNAMENT_MEDAL";

    public const string AchBelt = "YOUR_ACHIEVEMENT_ID_TOURNAMENT_BELT";

    public const string Ach10Medals = "YOUR_ACHIEVEMENT_ID_10_MEDALS";

    public const string Ach10Belts = "YOUR_ACHIEVEMENT_ID_10_BELTS";

    public const string Ach100Games = "YOUR_ACHIEVEMENT_ID_PLAY_100_GAMES";
	
	/// <summary>
	/// Tournaments in the order TournamentsManager returns them; index i here matches index i in
	/// progresses, and checkAccomplishement expects tournament id n to sit at index n - 1.
	/// </summary>
	private List<GLTournament> tournaments = new List<GLTournament>();

	private GLTournament tournament;
	/// <summary>
	/// Progress of the selected tournament; DoDrawGUI draws nothing while it is null, and
	/// OnScreenChanged resets it from progresses.
	/// </summary>
	private MultiplayerTournamentProgress progress;
	private MultiplayerTournamentProgress overallProgress;
	/// <summary>
	/// Saved progress objects, one per tournament in the same order; entries are changed in place
	/// and saved back, so both columns see the same state.
	/// </summary>
	private ArrayList progresses = new ArrayList();
	/// <summary>
	/// Index of the tournament shown in both columns, kept in 0..AVAILABLE_LEVELS - 1 by the
	/// constructor clamp and the arrow buttons.
	/// </summary>
	private int selectedTournament;

	private GUIStyle emptyStyle = new GUIStyle ();
	
	public TournamentProgressScreen() {
		
		// Collects completed, medal and belt counts from every tournament in checkAccomplishement,
		// and feeds the leaderboard and achievement submissions.
		overallProgress = PreferencesManager.LoadMultiplayerOverallTournamentProgress();

		tournaments = TournamentsManager.AvailableTournaments();
		
		selectedTournament = 0;

		MultiplayerTournamentProgress previousTournamentProgress = null;

		int tournamentIdx = 0;

		// Unlocking chains through the list: the first tournament is always unlocked, and each
		// later one unlocks once the one before it has been completed at least once. Example: if
		// tournament 1 has tournamentCompletedTimes 2 and tournament 2 has 0, tournaments 1 and 2
		// unlock and 3 stays locked.
		foreach(GLTournament t in tournaments) {

			MultiplayerTournamentProgress p = null;

			p = PreferencesManager.LoadMultiplayerTournamentProgress(t.TournamentId);
			progresses.Add(p);

			tournamentIdx++;
			if (tournamentIdx == 1 || (previousTournamentProgress != null && previousTournamentProgress.tournamentCompletedTimes > 0))  {
				// progress ends up on the last unlocked tournament, though OnScreenChanged
				// replaces it with the selected one right after the loop.
				progress = p;
				t.Unlocked = true;
			}

			// The last tournament with an entered season becomes the selection; with none entered,
			// the selection stays on the first.
			if (p.entered) {
				selectedTournament = tournamentIdx - 1;
			}

			// Only the first AVAILABLE_LEVELS tournaments are marked Available; this loop never
			// sets Available or Unlocked back to false.
			if (tournamentIdx <= AVAILABLE_LEVELS) {
				t.Available = true;
			}

			// Clamping inside the loop keeps the selection in the browsable range, so an entered
			// tournament beyond AVAILABLE_LEVELS leaves the selection on the last browsable one.
			selectedTournament = Mathf.Min(selectedTournament, AVAILABLE_LEVELS - 1);

			previousTournamentProgress = p;
		}

		// Runs the reward, level-up and online submission pass only after the lists are filled,
		// since it indexes progresses by selectedTournament.
		OnScreenChanged();
	}

	protected override void DoDrawGUI() {
		// Nothing is drawn, base layout included, until a progress object has been picked.
		if (progress == null) {
			return;
		}
		
		base.DoDrawGUI();
	}	

	/// <summary>
	/// Draws tournament navigation, the tournament picture and description, its badges and, for
	/// players without pro, the daily match allowance.
	/// </summary>
	protected override void LeftColumn() {

		GLTournament t = tournaments[selectedTournament];
		MultiplayerTournamentProgress p = (MultiplayerTournamentProgress) progresses[selectedTournament];

		GUILayout.BeginHorizontal();

		// Disabling the GUI before a button greys it out and stops it from reporting clicks;
		// GUI.enabled is set back to true right after, so later controls stay active. The Max and
		// Min clamps keep the index in range as well.
		if (selectedTournament == 0) {
			GUI.enabled = false;
		}
		if (GUILayout.Button(i_left, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
			selectedTournament--;
			selectedTournament = Mathf.Max(0, selectedTournament);
		}
		GUI.enabled = true;
		
		GUILayout.Space(10);
		
		if (selectedTournament == AVAILABLE_LEVELS - 1) {
			GUI.enabled = false;
		}
		if (GUILayout.Button(i_right, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
			selectedTournament++;
			selectedTournament = Mathf.Min(AVAILABLE_LEVELS - 1, selectedTournament);
		}
		GUI.enabled = true;
		
		GUILayout.Space(10 * ratio);
		
		GUILayout.Label(t.Name, Menu.Instance.frameStyle, GUILayout.Width(126 * ratio), GUILayout.Height(57 * ratio));
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10 * ratio);

		// The picture is loaded by tournament id and drawn in a fixed rectangle outside the layout
		// flow; the two empty 57-high labels that follow reserve layout space so the description
		// lands below it.
		Texture2D board = (Texture2D) Resources.Load("Icons/i_level" + t.TournamentId, typeof(Texture2D));
		GUI.DrawTexture(new Rect(0 * ratio, 65 * ratio, 260 * ratio, 124 * ratio), board);

		GUI.enabled = true;
		
		GUILayout.Label("", GUILayout.Height(57 * ratio));
		GUILayout.Label("", GUILayout.Height(57 * ratio));
		
		GUILayout.Space(10 * ratio);
		
		GUILayout.Label(t.Description, Menu.Instance.emptyStyle, GUILayout.Width(260 * ratio), GUILayout.Height(67 * ratio));
		
		GUI.enabled = true;
		
		GUILayout.Space(10 * ratio);
		
		GUILayout.BeginHorizontal();

		// Badges show what was ever earned in this tournament across all seasons, read from the
		// lifetime counters rather than from the per-season completed, medal and belt flags.
		if (!t.Unlocked) {
			GUILayout.Label(i_lock, Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
			GUILayout.Space(10 * ratio);
		}

		if (p != null && p.tournamentCompletedTimes > 0) {
			GUILayout.Label(i_completed, Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
			GUILayout.Space(10 * ratio);
		}

		if (p != null && p.tournamentMedalTimes > 0) {
			GUILayout.Label(i_medal, Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
			GUILayout.Space(10 * ratio);
		}

		if (p != null && p.tournamentWonTimes > 0) {
			GUILayout.Label(i_belt, Menu.Instance.frameStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio));
			GUILayout.Space(10 * ratio);
		}
		
		// The empty label keeps the row 57 high when no badge is shown.
		GUILayout.Label("", emptyStyle, GUILayout.Height(57 * ratio));
		
		GUILayout.EndHorizontal();

		// Pro players get a blank line of the same height so the column keeps its layout; others
		// see their remaining online matches and a PRO button that opens CoinsScreen, passing this
		// screen along.
		if (playerDef.hasPro) {
			GUILayout.Label("", emptyStyle, GUILayout.Height(57 * ratio));
		} else {
			GUILayout.BeginHorizontal();

			GUILayout.Label("Remaining\nonline matches today: " + playerDef.remainingMatches, Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));

			GUILayout.Space(10 * ratio);

			if (GUILayout.Button("PRO", Menu.instance.greyButtonStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio))) {
				NextScreen(new CoinsScreen(), this);
			}
			GUILayout.EndHorizontal();
		}
		
		GUILayout.Space(10 * ratio);
	}

	/// <summary>
	/// Draws the current season: its number, one icon per match result, progress toward the three
	/// reward thresholds, the start or play button, and the leaderboard, achievements and back
	/// buttons.
	/// </summary>
	protected override void RightColumn() {

		GLTournament t = tournaments[selectedTournament];
		MultiplayerTournamentProgress p = (MultiplayerTournamentProgress) progresses[selectedTournament];

		GUILayout.BeginHorizontal();
		// tournamentPlayedTimes counts seasons started, so it doubles as the season number.
		if (p.tournamentPlayedTimes > 0) {
			GUILayout.Label("Season " + p.tournamentPlayedTimes + "", Menu.Instance.frameStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		} else {
			GUILayout.Label("Not started", Menu.Instance.frameStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10 * ratio);
		
		GUILayout.BeginArea(new Rect(0 * ratio, 67 * ratio, 260 * ratio, 57 * ratio), Menu.Instance.frameStyle);
		
		GUILayout.BeginHorizontal();

		string title = "";

		int idx = 1;

		GUIStyle style = new GUIStyle();
        style.padding.left = Mathf.RoundToInt(8 * ratio);
        style.padding.top = Mathf.RoundToInt(2 * ratio);

		// Known results come first, stopping at the first null report; the loop after it pads with
		// unknown icons up to t.Matches. title collects the same sequence as text: with Matches 3
		// and one won report it becomes "W - ? - ?". When there are as many reports as Matches, no
		// padding is drawn.
		foreach (GameReport gameReport in p.gamesReports) {
			if (gameReport == null) {
				break;
			}

			title += gameReport.won ? "W" : "L";

			GUIContent content = new GUIContent("", gameReport.won ? i_match_won : i_match_lost);
			GUILayout.Label(content, style, GUILayout.Width(28 * ratio), GUILayout.Height(28 * ratio));

			if (idx < t.Matches) {
				title += " - ";
			}

			idx++;
		}

		for (;idx <= t.Matches; idx++) {
			title += "?";

			GUIContent content = new GUIContent("", i_match_unknown);
			GUILayout.Label(content, style, GUILayout.Width(28 * ratio), GUILayout.Height(28 * ratio));

			if (idx < t.Matches) {
				title += " - ";
			}
		}
		
		GUILayout.EndHorizontal();

		GUILayout.EndArea();
		
		GUILayout.Space(67 * ratio);

		GUILayout.BeginHorizontal();

		GUIContent completedContent = null;

		// Each box shows the achieved icon once gamesWon reaches its threshold, and a count
		// otherwise; with 4 wins and WinsToGetMedal 6 the medal box reads " 4 / 6".
		if (p.gamesWon >= t.WinsToComplete) {
			completedContent = new GUIContent("", i_prog_completed_t);
		} else {
			completedContent = new GUIContent(" " + p.gamesWon + " / " + t.WinsToComplete, i_prog_completed);
		}

		GUILayout.Label(completedContent, Menu.Instance.frameStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));

		GUILayout.Space(10 * ratio);

		GUIContent medalContent = null;
		
		if (p.gamesWon >= t.WinsToGetMedal) {
			medalContent = new GUIContent("", i_prog_medal_t);
		} else {
			medalContent = new GUIContent(" " + p.gamesWon + " / " + t.WinsToGetMedal, i_prog_medal);
		}
		
		GUILayout.Label(medalContent, Menu.Instance.frameStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
		
		GUILayout.Space(10 * ratio);

		GUIContent beltContent = null;
		
		if (p.gamesWon >= t.WinsToGetTitle) {
			beltContent = new GUIContent("", i_prog_belt_t);
		} else {
			beltContent = new GUIContent(" " + p.gamesWon + " / " + t.WinsToGetTitle, i_prog_belt);
		}
		
		GUILayout.Label(beltContent, Menu.Instance.frameStyle, GUILayout.Width(80 * ratio), GUILayout.Height(57 * ratio));
		
		GUILayout.EndHorizontal();

		GUILayout.Space(10 * ratio);
		
		GUILayout.Label("", emptyStyle, GUILayout.Height(57 * ratio));
		
		GUILayout.Space(10 * ratio);
		
		// A new season can start when none is entered or every match of the current one has been
		// played; otherwise the next match is offered.
		if (!p.entered || p.gamesPlayed == t.Matches) {			
			if (!t.Unlocked) {
				GUI.enabled = false;
			}
			
			// The button is disabled while the tournament is locked or the player cannot pay
			// t.Price, so the season setup below runs only when both checks pass.
			if (!GLCostCalculator.haveEnoughMoney(t.Price)) {
				GUI.enabled = false;
			}

			if (GUILayout.Button(new GUIContent(" " + t.Price.ToString() + " - Start season", (i_coins)), Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {

				//Player will enter the tournament again!
				p.tournamentPlayedTimes++;
				
				// Per-season counters and flags are cleared, but the lifetime counters
				// tournamentCompletedTimes, tournamentMedalTimes and tournamentWonTimes are kept,
				// so badges and leaderboard totals survive. Clearing completed, medal and belt
				// lets checkAccomplishement grant those rewards again in the new season.
				p.gamesLost = 0;
				p.gamesLostInRow = 0;
				p.gamesPlayed = 0;
				p.gamesPlayedFinished = 0;
				p.gamesWon = 0;
				p.gamesWonInRow = 0;
				p.completed = false;
				p.medal = false;
				p.belt = false;
				
				p.gamesReports = new GameReport[0];
				p.lastGameWon = false;
				p.entered = true;

				// Money is spent and progress saved only after the reset, so the stored record
				// holds the fresh season.
				GLCostCalculator.spendMoney(t.Price);
				PreferencesManager.SaveMultiplayerTournamentProgress(p);

				InfinarioController.Instance.ReportStartedTournament(p.tournamentId, p.tournamentPlayedTimes);
			}
			
			GUI.enabled = true;
		} else {
			string nextMatchString = "Play Next Match";
			
			// Either a locked tournament or a player without pro who has no matches left disables
			// the button and swaps its text.
			if (!t.Unlocked || (!playerDef.hasPro && playerDef.remainingMatches <= 0)) {
				GUI.enabled = false;
				nextMatchString = "You reached limit today";
			}
			
			if (GUILayout.Button(nextMatchString, Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {

                // Without an allowed connection only the no-connection window opens; otherwise the
                // level for this tournament id loads, with the tournament and its progress handed
                // to it.
                if (!InternetChecker.InternetAllowed()) {
                    noConnectionWindow.Showing = true;
                } else {
                    InfinarioController.Instance.ReportStartedOnlineGame();
					ScreenManager.LoadLevelWithLoadingScreenMultiplayer("GamePlayLevel" + t.TournamentId, new object[] { t, p });
                }
			}
			
			GUI.enabled = true;
		}
		
		GUILayout.Space(10 * ratio);
		
		GUILayout.BeginHorizontal();

		GUILayout.Label("");

		if (GUILayout.Button(i_leaderboard, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
			// Sign-in happens on demand; on success the leaderboard UI opens and signedInGPS is
			// saved, which lets later OnScreenChanged calls submit scores without a button press.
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
	
	/// <summary>
	/// Points progress at the selected tournament, settles rewards for every tournament, checks for
	/// a level up and, when signed in and online, submits leaderboards and achievements.
	/// </summary>
	protected override void OnScreenChanged() {
		Debug.Log(selectedTournament);
		progress = (MultiplayerTournamentProgress) progresses[selectedTournament];

		// Every tournament is checked, not only the selected one, so thresholds reached anywhere
		// are rewarded before the overall counters are submitted.
		foreach (MultiplayerTournamentProgress p in progresses) {
			checkAccomplishement(p);
		}

		// The level check follows the reward pass because that pass adds XP.
		checkLevelUp ();

        // The two submissions authenticate separately; both callbacks read overallProgress and
        // playerDef, which the reward and level steps above have already updated.
        if (playerDef.signedInGPS && InternetChecker.InternetAllowed()) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					SubmitLeaderboardProgress(overallProgress, playerDef);
				}
			});
		}

        if (playerDef.signedInGPS && InternetChecker.InternetAllowed()) {
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					SubmitAchievementsProgress(overallProgress, playerDef);
				}
			});
		}
	}

	/// <summary>
	/// Grants each reward once per season when gamesWon reaches its threshold: the flag on p blocks
	/// repeats, money rises by the reward and XP by three times it, and both p and overallProgress
	/// count the event. Example: a medal reward of 50 adds 50 money and 150 XP. When several
	/// thresholds are crossed in one call, money and XP receive every reward, but the shared window
	/// keeps the icon, text and amounts of the last one set. The player and both progress records
	/// are saved on every call, changed or not.
	/// </summary>
	void checkAccomplishement(MultiplayerTournamentProgress p) {
		// Relies on tournament ids being 1-based positions in the tournaments list.
		GLTournament t = tournaments[p.tournamentId - 1];
		
		AccomplishmentWindow accWindow = (AccomplishmentWindow) accomplishementWindow;
		
		if (p.gamesWon >= t.WinsToComplete && p.completed == false) {
			p.completed = true;
			
			accWindow.accIcon = i_prog_completed_t;
			accWindow.accText = "You accomplished the tournament! New tournament is unlocked.";
			
			int reward = GLRewardCalculator.calculateRewardCompleted(t.TournamentId);
			playerDef.money += reward;
			playerDef.ptsXP += reward * 3;
			
			accWindow.reward = reward;
			accWindow.xpPoints = reward * 3;
			accWindow.Showing = true;

			p.tournamentCompletedTimes++;
			overallProgress.tournamentCompletedTimes++;

			InfinarioController.Instance.ReportCompletedTournament(p.tournamentId, p.tournamentPlayedTimes);
		}
		
		if (p.gamesWon >= t.WinsToGetMedal && p.medal == false) {
			p.medal = true;
			
			accWindow.accIcon = i_prog_medal_t;
			accWindow.accText = "You won a medal in the tournament!";
			
			int reward = GLRewardCalculator.calculateRewardMedal(t.TournamentId);
			playerDef.money += reward;
			playerDef.ptsXP += reward * 3;

			accWindow.reward = reward;
			accWindow.xpPoints = reward * 3;
			accWindow.Showing = true;

			p.tournamentMedalTimes++;
			overallProgress.tournamentMedalTimes++;

			InfinarioController.Instance.ReportMedalTournament(p.tournamentId, p.tournamentPlayedTimes);
		}
		
		if (p.gamesWon >= t.WinsToGetTitle && p.belt == false) {
			p.belt = true;
			
			accWindow.accIcon = i_prog_belt_t;
			accWindow.accText = "You won a belt in the tournament!";
			
			int reward = GLRewardCalculator.calculateRewardBelt(t.TournamentId);
			playerDef.money += reward;
			playerDef.ptsXP += reward * 3;

			accWindow.reward = reward;
			accWindow.xpPoints = reward * 3;
			accWindow.Showing = true;

			p.tournamentWonTimes++;
			overallProgress.tournamentWonTimes++;

			InfinarioController.Instance.ReportBeltTournament(p.tournamentId, p.tournamentPlayedTimes);
		}
		
		PreferencesManager.SavePlayerDefinition();
		PreferencesManager.SaveMultiplayerTournamentProgress(p);
		PreferencesManager.SaveMultiplayerTournamentProgress(overallProgress);
	}
	
	/// <summary>
	/// Raises the level by at most one step per call, and only when XP is strictly above the
	/// threshold for the current level; reaching it exactly is not enough.
	/// </summary>
	void checkLevelUp() {
		LevelUpWindow levelUpWindow = (LevelUpWindow) this.levelupWindow;
		
		if (playerDef.ptsXP > GLCostCalculator.calculateNextLevelXp(playerDef.lvl)) {
			playerDef.lvl++;
			levelUpWindow.level = playerDef.lvl;			
			levelUpWindow.Showing = true;

			PreferencesManager.SavePlayerDefinition();
		}
	}

	/// <summary>
	/// Reports a tournament's medal count to its leaderboard for tournament ids 1 to 3; a count of
	/// zero reports nothing.
	/// </summary>
	private void SubmitTournamentMedalsToLeaderBoard(int tournamentId, int medalsWon) {

		if (medalsWon == 0) {
			return;
		}

		string tournamentLeaderboardId = string.Empty;

		if (tournamentId == 1) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_STANDARD_MEDALS";
		}
		if (tournamentId == 2) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_ZOMBIE_MEDALS";
		}
		if (tournamentId == 3) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_LINER_MEDALS";
		}

		Social.ReportScore(medalsWon, tournamentLeaderboardId, (bool success) => {});
	}

	/// <summary>
	/// Opens the Google Play Games leaderboard picked by the same id mapping as the medal
	/// submission.
	/// </summary>
	private void ShowLeaderBoardByTournament(int tournamentId) {
		string tournamentLeaderboardId = string.Empty;
		
		if (tournamentId == 1) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_STANDARD_MEDALS";
		}
		if (tournamentId == 2) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_ZOMBIE_MEDALS";
		}
		if (tournamentId == 3) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_LINER_MEDALS";
		}

        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(tournamentLeaderboardId);
	}

	/// <summary>
	/// Uses the same mapping and zero check as the medal submission, for belt counts.
	/// </summary>
	private void SubmitTournamentBeltsToLeaderBoard(int tournamentId, int beltsWon) {

		if (beltsWon == 0) {
			return;
		}

		string tournamentLeaderboardId = string.Empty;

		if (tournamentId == 1) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_STANDARD_BELTS";
		}
		if (tournamentId == 2) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_ZOMBIE_BELTS";
		}
		if (tournamentId == 3) {
			tournamentLeaderboardId = "YOUR_LEADERBOARD_ID_LINER_BELTS";
		}

		Social.ReportScore(beltsWon, tournamentLeaderboardId, (bool success) => {});
	}


	/// <summary>
	/// Reports wins, wins in a row and level from the given records, then every tournament's medal
	/// and belt counts; the empty callbacks ignore the results.
	/// </summary>
	private void SubmitLeaderboardProgress(MultiplayerTournamentProgress progress, PlayerDefinition playerDef) {
		Social.ReportScore(progress.gamesWon, "YOUR_LEADERBOARD_ID_WINS", (bool success) => {});

		Social.ReportScore(progress.gamesWonInRow, "YOUR_LEADERBOARD_ID_WINS_IN_ROW", (bool success) => {});

		Social.ReportScore(playerDef.lvl, "YOUR_LEADERBOARD_ID_CURRENT_LEVEL", (bool success) => {});

		// The ratio is reported as a whole-number percentage of wins over losses. It is skipped
		// until more than ten games are played and whenever losses are zero, which also avoids
		// dividing by zero. Example: 30 wins and 12 losses give round(250.0) = 250.
		if (progress.gamesPlayed > 10 && progress.gamesLost != 0) {
			Social.ReportScore(Mathf.RoundToInt((float)progress.gamesWon / (float)progress.gamesLost * 100.0f), "YOUR_LEADERBOARD_ID_RE_MATCH_PERCENTAGE", (bool success) => {});
		}

		foreach (MultiplayerTournamentProgress p in progresses) {
			SubmitTournamentMedalsToLeaderBoard(p.tournamentId, p.tournamentMedalTimes);

			SubmitTournamentBeltsToLeaderBoard(p.tournamentId, p.tournamentWonTimes);
		}
	}

	/// <summary>
	/// Compares the overall record with the last achievement state saved after successful
	/// submissions and sends only what changed. One-shot achievements report 100 percent once their
	/// condition holds; counted ones increment by the difference since the saved count, so 7 wins
	/// against a saved 4 increments by 3. Every success callback updates the shared state object
	/// and saves it whole.
	/// </summary>
	private void SubmitAchievementsProgress(MultiplayerTournamentProgress progress, PlayerDefinition playerDef) {

		AchievementState lastAchievementsState = PreferencesManager.LoadLastAchievementState();

		Debug.Log ("SUBMITTING ACHIEVEMNT");

		// On failure the flag stays false, so the next call tries again.
		if (!lastAchievementsState.gameWon && progress.gamesWon >= 1) {
			Social.ReportProgress(TournamentProgressScreen.AchWinMatch, 100.0, (bool success) => {
				if (success) {
					lastAchievementsState.gameWon = true;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		// Submission stops once the saved count reaches the target; a failed increment keeps the
		// old count, so the next call resends the full difference.
		if (lastAchievementsState.gamesWon < 10 && (progress.gamesWon - lastAchievementsState.gamesWon > 0)) {
			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(TournamentProgressScreen.AchWin10Games, progress.gamesWon - lastAchievementsState.gamesWon, (bool success) => {
				if (success) {
					lastAchievementsState.gamesWon = progress.gamesWon;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		// Each win achievement compares against its own saved count, so one that fails keeps its
		// baseline when the other succeeds.
		if (lastAchievementsState.gamesWon100 < 100 && (progress.gamesWon - lastAchievementsState.gamesWon100 > 0)) {
			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(TournamentProgressScreen.AchWin100Games, progress.gamesWon - lastAchievementsState.gamesWon100, (bool success) => {
				if (success) {
					lastAchievementsState.gamesWon100 = progress.gamesWon;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		if (!lastAchievementsState.gamesWonInRow3 && progress.gamesWonInRow >= 3) {
			Social.ReportProgress(TournamentProgressScreen.Ach3WinsInRow, 100.0, (bool success) => {
				if (success) {
					lastAchievementsState.gamesWonInRow3 = true;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		if (!lastAchievementsState.gamesWonInRow10 && progress.gamesWonInRow >= 10) {
			Social.ReportProgress(TournamentProgressScreen.Ach10WinsInRow, 100.0, (bool success) => {
				if (success) {
					lastAchievementsState.gamesWonInRow10 = true;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		// Levels use the same delta scheme as wins, with separate saved counts for the level 5 and
		// level 10 achievements. Example: level 6 against a saved 3 increments AchLevel5 by 3.
		if (lastAchievementsState.level < 5 && (playerDef.lvl - lastAchievementsState.level > 0)) {
			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(TournamentProgressScreen.AchLevel5, playerDef.lvl - lastAchievementsState.level, (bool success) => {
				if (success) {
					lastAchievementsState.level = playerDef.lvl;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		if (lastAchievementsState.level10 < 10 && (playerDef.lvl - lastAchievementsState.level10 > 0)) {
			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(TournamentProgressScreen.AchLevel10, playerDef.lvl - lastAchievementsState.level10, (bool success) => {
				if (success) {
					lastAchievementsState.level10 = playerDef.lvl;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		// These three depend only on the overall lifetime counters reaching one.
		if (!lastAchievementsState.tournamentCompleted && progress.tournamentCompletedTimes >= 1) {

			Social.ReportProgress(TournamentProgressScreen.AchComplete, 100.0, (bool success) => {
				if (success) {
					lastAchievementsState.tournamentCompleted = true;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		if (!lastAchievementsState.medalWon && progress.tournamentMedalTimes >= 1) {
			Social.ReportProgress(TournamentProgressScreen.AchMedal, 100.0, (bool success) => {
				if (success) {
					lastAchievementsState.medalWon = true;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		if (!lastAchievementsState.beltWon && progress.tournamentWonTimes >= 1) {
			Social.ReportProgress(TournamentProgressScreen.AchBelt, 100.0, (bool success) => {
				if (success) {
					lastAchievementsState.beltWon = true;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		// Medal and belt counts follow the same delta scheme against their own saved counts, until
		// each saved count reaches ten.
		if (lastAchievementsState.medalsWon < 10 && (progress.tournamentMedalTimes - lastAchievementsState.medalsWon > 0)) {
			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(TournamentProgressScreen.Ach10Medals, progress.tournamentMedalTimes - lastAchievementsState.medalsWon, (bool success) => {
				if (success) {
					lastAchievementsState.medalsWon = progress.tournamentMedalTimes;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		if (lastAchievementsState.beltsWon < 10 && (progress.tournamentWonTimes - lastAchievementsState.beltsWon > 0)) {
			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(TournamentProgressScreen.Ach10Belts, progress.tournamentWonTimes - lastAchievementsState.beltsWon, (bool success) => {
				if (success) {
					lastAchievementsState.beltsWon = progress.tournamentWonTimes;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
		
		// Games played follows the same delta scheme, until the saved count reaches a hundred.
		if (lastAchievementsState.gamesPlayed < 100 && (progress.gamesPlayed - lastAchievementsState.gamesPlayed > 0)) {
			GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(TournamentProgressScreen.Ach100Games, progress.gamesPlayed - lastAchievementsState.gamesPlayed, (bool success) => {
				if (success) {
					lastAchievementsState.gamesPlayed = progress.gamesPlayed;
					PreferencesManager.SaveLastAchievementState(lastAchievementsState);
				}
			});
		}
	}
}

/*
 * Abstract base for every menu page. It computes a height-based scale ratio, loads the shared icon
 * textures and builds the popup windows centred on screen. Each page is laid out as a bottom layer
 * plus two fixed columns, with popups drawn on top. Subclasses fill in Bottom, LeftColumn and
 * RightColumn and react through OnScreenChanged and OnScreenLeave. Navigation takes two steps:
 * NextScreen or PreviousScreen only record the target in nextScreen, and Menu.Update later calls
 * ChangeScreen to make that target current. Each screen keeps a link to the one it came from,
 * forming the back chain that PreviousScreen walks.
 */
using UnityEngine;
using GooglePlayGames;
using GoogleMobileAds.Api;

public abstract class MenuScreen
{
	/// <summary>
	/// Scale relative to a 480-pixel-high layout. The float divisor keeps fractions: a 960-pixel
	/// screen gives 2.0 and a 720-pixel screen gives 1.5.
	/// </summary>
	protected float ratio = Screen.height / 480.0f;
	/// <summary>
	/// Target queued for the next Update, set by NextScreen or PreviousScreen.
	/// </summary>
	private MenuScreen nextScreen;
	/// <summary>
	/// Screen to return to. NextScreen writes it on the new screen; it stays null for a screen
	/// never reached through NextScreen.
	/// </summary>
	private MenuScreen previousScreen;
	protected PlayerDefinition playerDef;

	protected Texture2D i_leaderboard;
	protected Texture2D i_achievements;
	protected Texture2D i_back;
	protected Texture2D i_settings;
	protected Texture2D i_exit;
	protected Texture2D i_right;
	protected Texture2D i_left;
	protected Texture2D i_completed;
	protected Texture2D i_medal;
	protected Texture2D i_belt;
	protected Texture2D i_lock;
	protected Texture2D i_attack;
	protected Texture2D i_defense;
	protected Texture2D i_special;
	protected Texture2D i_kick;
	protected Texture2D i_wins;
	protected Texture2D i_looses;
	protected Texture2D i_coins;
	protected Texture2D i_coins_gold;
	protected Texture2D i_plus;
	protected Texture2D i_level;
	protected Texture2D i_xp;
	protected Texture2D i_rules;

	protected Texture2D i_prog_completed;
	protected Texture2D i_prog_medal;
	protected Texture2D i_prog_belt;
	protected Texture2D i_prog_completed_t;
	protected Texture2D i_prog_medal_t;
	protected Texture2D i_prog_belt_t;
	protected Texture2D i_prog_levelup_t;

	protected Texture2D i_special_energy;
	protected Texture2D i_special_armor;
	protected Texture2D i_special_invisibility;

	protected Texture2D lightTexture;

	protected Texture2D i_match_won;
	protected Texture2D i_match_lost;
	protected Texture2D i_match_unknown;

	protected Texture2D i_feedback;
	protected Texture2D headlineTexture;


	protected BaseWindow noConnectionWindow;
	protected BaseWindow accomplishementWindow;
	protected BaseWindow levelupWindow;
	protected BaseWindow invitationWindow;
	protected BaseWindow shareWindow;
	protected BaseWindow rateWindow;

	private Vector2 scale;
	private Vector2 pivotPoint;

	public MenuScreen () {
		// Screens under 480 pixels high use a ratio of 1 instead of shrinking the 480 layout.
		if (Screen.height < 480) {
			ratio = 1;
	}
		
	// Reads the shared player definition once, at construction.
	playerDef = PreferencesManager.PlayerDefinition;
	i_leaderboard = (Texture2D)Resources.Load("Icons/i_leaderboard", typeof(Texture2D));
	i_achievements = (Texture2D)Resources.Load("Icons/i_achievements", typeof(Texture2D));
	i_back = (Texture2D)Resources.Load("Icons/i_back", typeof(Texture2D));
	i_right = (Texture2D)Resources.Load("Icons/i_right", typeof(Texture2D));
	i_left = (Texture2D)Resources.Load("Icons/i_left", typeof(Texture2D));
	i_settings = (Texture2D)Resources.Load("Icons/i_settings", typeof(Texture2D));
	i_exit= (Texture2D)Resources.Load("Icons/i_exit", typeof(Texture2D));
	i_completed= (Texture2D)Resources.Load("Icons/i_completed", typeof(Texture2D));
	i_medal= (Texture2D)Resources.Load("Icons/i_medal", typeof(Texture2D));
	i_belt= (Texture2D)Resources.Load("Icons/i_belt", typeof(Texture2D));
	i_lock= (Texture2D)Resources.Load("Icons/i_lock", typeof(Texture2D));
	i_attack= (Texture2D)Resources.Load("Icons/i_attack", typeof(Texture2D));
	i_defense= (Texture2D)Resources.Load("Icons/i_defense", typeof(Texture2D));
	i_special= (Texture2D)Resources.Load("Icons/i_special", typeof(Texture2D));
	i_kick= (Texture2D)Resources.Load("Icons/i_kick", typeof(Texture2D));
	i_wins = (Texture2D)Resources.Load("Icons/i_wins", typeof(Texture2D));
	i_looses = (Texture2D)Resources.Load("Icons/i_looses", typeof(Texture2D));
	i_coins = (Texture2D)Resources.Load("Icons/i_coins", typeof(Texture2D));
	i_coins_gold = (Texture2D)Resources.Load("Icons/i_coins_gold", typeof(Texture2D));
	i_plus= (Texture2D)Resources.Load("Icons/i_plus", typeof(Texture2D));
	i_level = (Texture2D)Resources.Load("Icons/i_levels", typeof(Texture2D));
	i_xp = (Texture2D)Resources.Load("Icons/i_xp", typeof(Texture2D));
	i_feedback = (Texture2D)Resources.Load("Icons/i_feedback", typeof(Texture2D));
	i_rules = (Texture2D)Resources.Load("Icons/i_rules", typeof(Texture2D));

	i_prog_completed = (Texture2D)Resources.Load("Icons/i_prog_completed", typeof(Texture2D));
	i_prog_medal = (Texture2D)Resources.Load("Icons/i_prog_medal", typeof(Texture2D));
	i_prog_belt = (Texture2D)Resources.Load("Icons/i_prog_belt", typeof(Texture2D));
	i_prog_completed_t = (Texture2D)Resources.Load("Icons/i_prog_completed_t", typeof(Texture2D));
	i_prog_medal_t = (Texture2D)Resources.Load("Icons/i_prog_medal_t", typeof(Texture2D));
	i_prog_belt_t = (Texture2D)Resources.Load("Icons/i_prog_belt_t", typeof(Texture2D));
	i_prog_levelup_t = (Texture2D)Resources.Load("Icons/i_prog_levelup_t", typeof(Texture2D));

	i_special_energy= (Texture2D)Resources.Load("Icons/i_special_energy2", typeof(Texture2D));
	i_special_armor= (Texture2D)Resources.Load("Icons/i_special_armor2", typeof(Texture2D));
	i_special_invisibility = (Texture2D)Resources.Load("Icons/i_special_invisibility2", typeof(Texture2D));

	i_match_won = (Texture2D)Resources.Load("Icons/i_match_won", typeof(Texture2D));
	i_match_lost = (Texture2D)Resources.Load("Icons/i_match_lost", typeof(Texture2D));
	i_match_unknown = (Texture2D)Resources.Load("Icons/i_match_unknown", typeof(Texture2D));

	headlineTexture = (Texture2D)Resources.Load("headline", typeof(Texture2D));

	lightTexture = (Texture2D)Resources.Load("background_light", typeof(Texture2D));

	// Every window rectangle is centred: x is half the screen width minus half the window width,
	// so the 280-unit windows start 140 units left of centre.
	noConnectionWindow = new NoConnectionWindow(new Rect (Screen.width / 2 - 140 * ratio, Screen.height / 2 - 139  * ratio, 280 * ratio, 278  * ratio));
	accomplishementWindow = new AccomplishmentWindow(new Rect (Screen.width / 2 - 210 * ratio, Screen.height / 2 - 172  * ratio, 420 * ratio, 345 * ratio), this, i_coins, i_xp);
	levelupWindow = new LevelUpWindow(new Rect (Screen.width / 2 - 140 * ratio, Screen.height / 2 - 139  * ratio, 280 * ratio, 278  * ratio), this, i_prog_levelup_t);
	invitationWindow = new InvitationWindow(new Rect (Screen.width / 2 - 140 * ratio, Screen.height / 2 - 172  * ratio, 280 * ratio, 345 * ratio), FriendConnectionManager.Instance);
	shareWindow = new ShareWindow (new Rect (Screen.width / 2 - 140 * ratio, Screen.height / 2 - 172 * ratio, 280 * ratio, 345 * ratio),
	                              i_coins_gold);
	rateWindow = new RateWindow (new Rect (Screen.width / 2 - 140 * ratio, Screen.height / 2 - 172 * ratio, 280 * ratio, 345 * ratio));

}
	public void DrawGUI () {
		DoDrawGUI();
	}

	protected virtual void DoDrawGUI()
	{

		// Drawn first, so the columns and popups land on top of it in IMGUI draw order.
		Bottom ();

		// The left column is 270 units wide and ends at the centre. The right column starts 10
		// units right of centre and is 260 wide. Both are 412 high, starting 196 above centre.
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 270 * ratio, Screen.height / 2 - 196  * ratio, 270 * ratio, 412  * ratio));
		LeftColumn();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(Screen.width / 2 + 10 * ratio, Screen.height / 2 - 196 * ratio, 260 * ratio, 412  * ratio));
		RightColumn();
		GUILayout.EndArea();

		// Re-opened on every pass while an invitation is pending; nothing in this method closes
		// it.
		if (FriendConnectionManager.Instance.PendingInvitation != null) {
			invitationWindow.Showing = true;
		}

		// Each popup is drawn only while Showing, in this fixed order on every GUI pass.
		if (noConnectionWindow.Showing) {
						noConnectionWindow.drawOnGUI ();
		}
		if (levelupWindow.Showing) {
			levelupWindow.drawOnGUI ();
		}
		if (accomplishementWindow.Showing) {
			accomplishementWindow.drawOnGUI ();
		}
		if (invitationWindow.Showing) {
			invitationWindow.drawOnGUI ();
		}
		if (shareWindow.Showing) {
			shareWindow.drawOnGUI ();
		}
		if (rateWindow.Showing) {
			rateWindow.drawOnGUI();
		}
	}

	protected virtual void OnScreenChanged() { }
	protected virtual void Bottom() { }
	protected virtual void LeftColumn() { }
	protected virtual void RightColumn() { }

	/// <summary>
	/// Only queues the target; the switch waits for ChangeScreen. The back link is written onto the
	/// target so that its PreviousScreen can return here, and OnScreenLeave lets the outgoing page
	/// react.
	/// </summary>
	public void NextScreen(MenuScreen screen, MenuScreen previous) {
		nextScreen = screen;
		screen.previousScreen = previous;
		OnScreenLeave();
	}
	
	/// <summary>
	/// Requires a previous screen; on a screen without one it throws NullReferenceException. The
	/// previous screen's nextScreen is cleared because it still points at this screen, and once it
	/// became current, ChangeScreen would otherwise bounce straight back here. OnScreenChanged then
	/// lets it refresh before it is shown.
	/// </summary>
	public void PreviousScreen() {
		nextScreen = previousScreen;
		previousScreen.nextScreen = null;
		previousScreen.OnScreenChanged();
		OnScreenLeave();
	}

	/// <summary>
	/// Called by Menu.Update every frame, and does nothing unless a target is queued. The outgoing
	/// screen keeps its nextScreen value.
	/// </summary>
	public void ChangeScreen() {
		if (nextScreen != null) 
		{
			Menu.screen = nextScreen;
		}
	}
	

	/// <summary>
	/// Hook run by both navigation methods after the target has been queued.
	/// </summary>
	protected virtual void OnScreenLeave() { }

	/// <summary>
	/// Empty by default, for subclasses to override.
	/// </summary>
	public virtual void checkAccomplishment() {

	}
}

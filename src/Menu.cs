/*
 * Scene-level MonoBehaviour that owns the current MenuScreen, holds the shared GUI styles, and
 * rescales their fonts and padding on every GUI pass. Start runs one-time SDK setup guarded by a
 * static flag, optionally signs in to the social platform and reports player attributes. It then
 * reconciles the daily free-match allowance, first against the device clock and then against a
 * server time fetched in a coroutine. Update performs any pending screen switch and OnGUI draws
 * the current screen, so screens signal navigation only through their nextScreen field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Profile;
using System;
using Soomla.Store;

public class Menu : MonoBehaviour {

	public GUISkin Skin;
	/// <summary>
	/// The current screen. It is replaced only in Update, through MenuScreen.ChangeScreen.
	/// </summary>
	public static MenuScreen screen = null;
	/// <summary>
	/// Set in Start, and null until the first Menu has started.
	/// </summary>
	public static Menu instance = null;

	public GUIStyle tournamentButtonStyle;
	public GUIStyle trainingButtonStyle;
	public GUIStyle yellowButtonStyle;
	public GUIStyle friendButtonStyle;
	public GUIStyle greyButtonStyle;
	public GUIStyle frameStyle;
	public GUIStyle emptyStyle;
	public GUIStyle frameWhiteStyle;
	public GUIStyle equipmentButtonStyle;
	public GUIStyle selectionGridStyle;
	public GUIStyle windowLabelStyle;
	public GUIStyle windowBackgroundStyle;
	public GUIStyle specialAbilityStyle;
	public GUIStyle equipmentBuyButtonStyle;

	/// <summary>
	/// Starts true for every new Menu component. MainMenuScreen reads it to decide on its ad and
	/// then sets it to false.
	/// </summary>
	private bool launched = true;

	/// <summary>
	/// Static, so it survives scene reloads within one run. The store, profile and ads setup
	/// therefore runs once, while ad preloading runs on every Start.
	/// </summary>
	public static bool initialized = false;

	private float fontRatio = 0.8f;

	private WWW www;

	private DateTime dateTime;

	void Awake() {
	}

	void Start() {
		// Must be set before MainMenuScreen is built, because its constructor reads
		// Menu.Instance.Launched.
		instance = this;
		screen = new MainMenuScreen();
		if (!initialized) {
			SoomlaStore.Initialize(new InAppAssests());
			SoomlaProfile.Initialize();
			AdsManager.Initialize();
		}
		AdsManager.PreloadAds();

		FriendConnectionManager.Instance.Initialize();

		// Signs in when the ads counter is exactly 1 or an earlier sign-in succeeded. A failed
		// sign-in leaves the stored flag unchanged.
		if (PreferencesManager.PlayerDefinition.adsCounter == 1 ||
			PreferencesManager.PlayerDefinition.signedInGPS) {
			Debug.Log ("LOGIN " + PreferencesManager.PlayerDefinition.adsCounter + " "
			+ PreferencesManager.PlayerDefinition.signedInGPS);
			UnityEngine.Social.localUser.Authenticate((bool success) => {
				if (success) {
					PreferencesManager.PlayerDefinition.signedInGPS = true;
					PreferencesManager.SavePlayerDefinition();
				} 
			});
		}

		PlayerDefinition pd = PreferencesManager.PlayerDefinition;
		InfinarioController.Instance.ReportPlayerAttributes(pd.nick,pd.moneyTotal,pd.money,pd.gold,pd.lvl,pd.specialSkillId,pd.ptsXP,pd.signedInGPS,pd.music,pd.sound,pd.vibrate);
		InfinarioController.Instance.Identify (pd.nick);

		// The local check runs first. The server check can overwrite its result once the response
		// arrives.
		checkMatchesRemaining ();
		checkMatchesRemainingOnline ();

		PlayerDefinition p = PreferencesManager.PlayerDefinition;
		// Marked and saved on every Start.
		PreferencesManager.PlayerDefinition.isOldInstallation = true;
		PreferencesManager.SavePlayerDefinition();
        // Hands screen dimming back to the device's own setting.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
		initialized = true;
	}


	void Update() {
		// Unity runs Update before OnGUI within a frame, so a screen queued by NextScreen or
		// PreviousScreen is drawn in the same frame it becomes current.
		screen.ChangeScreen();
	}

	void OnGUI()
	{


		GUI.skin = Skin;

		// Screens below 480 pixels high are scaled by ScreenHelper; MenuScreen also fixes its own
		// ratio to 1 in that case.
		if (Screen.height < 480)
		{
			ScreenHelper.ScaleScreen();
		}

		// Font sizes are recomputed on every GUI pass from the base size, the screen ratio and
		// fontRatio 0.8. With a ratio of 2, a base of 16 gives 25.6, which rounds to 26.
		Skin.label.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		Skin.textField.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio () * fontRatio);
		Skin.button.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio () * fontRatio);
		Skin.window.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio () * fontRatio);
		emptyStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		frameStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		greyButtonStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		yellowButtonStyle.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio () * fontRatio);
		frameWhiteStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		windowLabelStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		tournamentButtonStyle.fontSize = Mathf.RoundToInt(24 * ScreenHelper.GetScreenRatio () * fontRatio);
		trainingButtonStyle.fontSize = Mathf.RoundToInt(24 * ScreenHelper.GetScreenRatio () * fontRatio);
		friendButtonStyle.fontSize = Mathf.RoundToInt(24 * ScreenHelper.GetScreenRatio () * fontRatio);
		specialAbilityStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		Skin.toggle.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio () * fontRatio);
		selectionGridStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);
		equipmentBuyButtonStyle.fontSize = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio () * fontRatio);


		// Padding is scaled by the screen ratio without fontRatio, so a base of 16 at ratio 2
		// gives 32.
		frameStyle.padding.top = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());
		frameStyle.padding.bottom = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());
		Skin.button.padding.top = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());
		Skin.button.padding.bottom = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());
		frameWhiteStyle.padding.top = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());
		frameWhiteStyle.padding.bottom = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());
		equipmentBuyButtonStyle.padding.top = Mathf.RoundToInt(11 * ScreenHelper.GetScreenRatio ());
		equipmentBuyButtonStyle.padding.bottom = Mathf.RoundToInt(11 * ScreenHelper.GetScreenRatio ());
		yellowButtonStyle.padding.top = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());
		yellowButtonStyle.padding.bottom = Mathf.RoundToInt(16 * ScreenHelper.GetScreenRatio ());

		Skin.verticalScrollbar.fixedWidth =  47 * ScreenHelper.GetScreenRatio ();
		Skin.verticalScrollbarThumb.fixedWidth =  47 * ScreenHelper.GetScreenRatio ();
		Skin.verticalScrollbarThumb.fixedHeight = 47 * ScreenHelper.GetScreenRatio ();

	

		float ratio = ScreenHelper.GetScreenRatio();

		// RectOffset takes left, right, top and bottom in that order, so only the tournament
		// button gets the larger bottom padding of 24 units.
		tournamentButtonStyle.padding = new RectOffset(Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(24 * ratio));
		trainingButtonStyle.padding = new RectOffset(Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio));
		friendButtonStyle.padding = new RectOffset(Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio),Mathf.RoundToInt(16 * ratio));

		// The screen is drawn last, after every style has been set for this pass.
		screen.DrawGUI();
	}

	public static Menu Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// For players without hasPro, resets the allowance to 10 when the stored date string differs
	/// from today's. Both sides use ToShortDateString, so the comparison follows the current
	/// culture's short date format. The player definition is saved in every case.
	/// </summary>
	public void checkMatchesRemaining(){
		PlayerDefinition pd = PreferencesManager.PlayerDefinition;
		DateTime date = System.DateTime.Now;
		if (!pd.hasPro) {
			if (!(pd.date.Equals(date.Date.ToShortDateString()))) {
				pd.remainingMatches = 10;
				pd.date = DateTime.Today.Date.ToShortDateString();
			}
		}
		PreferencesManager.SavePlayerDefinition ();
		Debug.Log (date.ToShortDateString()+" "+ date.ToShortTimeString());
	}

	public void checkMatchesRemainingOnline(){
		PlayerDefinition pd = PreferencesManager.PlayerDefinition;
		// Players with hasPro skip the request entirely.
		if (pd.hasPro) {
			return;
		}
		string url = "http://menu-host.example/time.php";
		
		www = new WWW(url);
		// The request is kept in the www field so the coroutine can wait on it.
		StartCoroutine (GetTime ());
	}
	
	IEnumerator GetTime() {

		// Resumes once the WWW request has finished.
		yield return www;
		PlayerDefinition pd = PreferencesManager.PlayerDefinition;
		// long.Parse throws on a body that is not an integer, which ends the coroutine before
		// anything is saved.
		Debug.Log(long.Parse (www.text) * 1000);

		// The server value is taken as Unix seconds, counted from 1 January 1970. A UTC-to-local
		// offset is also applied.
		dateTime = new DateTime (1970, 1, 1);
		// Worked example: a body of 86400 adds 86,400,000 ms, giving 2 January 1970 00:00, which
		// the next line then shifts by the local offset.
		dateTime = dateTime.AddMilliseconds (long.Parse (www.text) * 1000);
		dateTime = dateTime.Add(DateTime.Now - DateTime.UtcNow);

		// When the server-based date differs from the stored one, the allowance and date are
		// restored from remainingMatchesOld and dateOld rather than reset to 10.
		if (!(pd.date.Equals(dateTime.Date.ToShortDateString()))) {
			pd.remainingMatches = pd.remainingMatchesOld;
			pd.date = pd.dateOld ;
			Debug.Log (dateTime.ToShortDateString()+" "
			           + dateTime.ToShortTimeString());
		}
		PreferencesManager.SavePlayerDefinition ();
	}

	public bool Launched {
		set{launched = value;}
		get{return launched;}
	}


}

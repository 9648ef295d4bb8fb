/*
 * Builds the main menu and decides, at construction, whether to show an interstitial ad, a share
 * popup or a rate popup, based on the first ScreenManager argument and counters stored in the
 * player definition. Drawing follows the MenuScreen layout: Bottom paints the headline, LeftColumn
 * holds the tournament and feedback buttons, and RightColumn holds the friend, training, settings
 * and exit buttons. Navigation buttons only call NextScreen, so the actual switch happens later,
 * when Menu.Update calls ChangeScreen.
 */
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class MainMenuScreen : MenuScreen
{

	private Action<bool> mAuthCallback;

	private float startTime;
	public Texture2D texture;
	private Texture2D i_tournament, i_training, i_friend;

	public MainMenuScreen()
	{
		i_tournament = (Texture2D)Resources.Load("Icons/i_tournament", typeof(Texture2D));
		i_training = (Texture2D)Resources.Load("Icons/i_training", typeof(Texture2D));
		i_friend = (Texture2D)Resources.Load("Icons/i_friend", typeof(Texture2D));

		if (ScreenManager.Args!=null && ScreenManager.Args.Length>0)
		{
			// The first argument is unboxed to int and compared with the ONLINE state's integer
			// value before the literal 2 is tried.
			int counter = (int)ScreenManager.Args[0];
		
			if(counter==(int)MainMenuScreenScript.StateType.ONLINE){

				PreferencesManager.PlayerDefinition.popupsShareCounter++;
				PreferencesManager.SavePlayerDefinition();

	            // The counter is incremented and saved before the test, so the popup appears only
	            // on the visit where it reaches exactly 2: count 1 shows an ad, count 2 shows the
	            // share window, and counts 3 and up show ads again.
	            if(PreferencesManager.PlayerDefinition.popupsShareCounter==2){
					shareWindow.Showing = true;
				}else{
					AdsManager.ShowInstertitialAd();
				}
			}else if (counter==2){

				PreferencesManager.PlayerDefinition.popupsRateCounter++;
				PreferencesManager.SavePlayerDefinition();

                // Same pattern for the rate popup: it shows only when the saved counter becomes
                // exactly 4, and every other arrival here shows an ad.
                if (PreferencesManager.PlayerDefinition.popupsRateCounter == 4)
                {
                    rateWindow.Showing = true;
                }
                else
                {
                    AdsManager.ShowInstertitialAd();
                }
            }
		}
		else if (!Menu.Instance.Launched)
		{
			AdsManager.ShowInstertitialAd();
		}

		// Cleared whether or not arguments were given, so any later MainMenuScreen built without
		// arguments shows an ad.
		Menu.Instance.Launched = false;
	}

	public void Start() {

		startTime = Time.time;

		mAuthCallback = delegate (bool success) {
			if (success){
			}
		};
	}

	public void Update () {
	}



	protected override void Bottom(){
		// Centred horizontally. With ratio 2 the label is 1080 pixels wide, starts 540 left of
		// centre and has its top 540 above centre.
		GUI.Label(new Rect(Screen.width / 2 - 270 * ratio, Screen.height / 2 - 270 * ratio, 540 * ratio, 200 * ratio),headlineTexture);
	}


	protected override void LeftColumn () {
		GUILayout.Label (string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));

		GUILayout.Space(40 * ratio);

		GUIContent content = new GUIContent ("ONLINE \nTournament", i_tournament);
		if (GUILayout.Button (content, Menu.Instance.tournamentButtonStyle, GUILayout.Width(260 * ratio),GUILayout.Height(191 * ratio))){

			string nick = PreferencesManager.PlayerDefinition.nick;
			Debug.Log (nick);
			// Only a null nick routes through ProfileScreen first; an empty string still goes on
			// to tournament selection.
			if (nick == null) {
				NextScreen (new ProfileScreen (), this);
			} else {
				NextScreen (new TournamentSelectionScreen (), this);
			}
		}

		GUILayout.Label (string.Empty,GUILayout.Height(30 * ratio));
		GUILayout.Space(10 * ratio);

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Beta Version\nLeave us feedback",Menu.Instance.emptyStyle,GUILayout.Height(57 * ratio), GUILayout.Width(190 * ratio));
		GUILayout.Space (10 * ratio);
		if (GUILayout.Button (i_feedback, Menu.Instance.greyButtonStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio))) {

			// Opens the feedback page outside the app through Application.OpenURL.
			Application.OpenURL("http://menu-host.example/feedback.php");
		}
		GUILayout.EndHorizontal ();
	}

	protected override void RightColumn () {
		GUILayout.Label (string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(40 * ratio);



		GUIContent trainingContent = new GUIContent (" Training", i_training);
		GUIContent friendContent = new GUIContent (" Match\n  with friend", i_friend);

		// The friend match button is laid out above training, even though its content is built
		// second.
		if (GUILayout.Button (friendContent, Menu.Instance.friendButtonStyle, GUILayout.Width(260 * ratio),GUILayout.Height(90 * ratio))){
			NextScreen(new FriendScreen(),this);
		}
		GUILayout.Space(11 * ratio);
		if (GUILayout.Button (trainingContent, Menu.Instance.trainingButtonStyle, GUILayout.Width(260 * ratio),GUILayout.Height(90 * ratio))){
			NextScreen(new TrainingScreen(),this);
		}

		GUILayout.Label (string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(36 * ratio));
		GUILayout.Space(10 * ratio);

		GUILayout.BeginHorizontal ();
		GUILayout.Label (string.Empty);
		if (GUILayout.Button (i_settings, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
			
			NextScreen(new SettingsScreen(),this);		
		}
		GUILayout.Space (10 * ratio);
		if (GUILayout.Button (i_exit, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))) {
			// Application.Quit ends the player on device builds and has no effect in the editor.
			Application.Quit();		
		}
		GUILayout.EndHorizontal ();
	}

	protected override void OnScreenChanged ()
	{
		
	}

	/// <summary>
	/// Signs the local user out through the Google Play Games platform singleton.
	/// </summary>
	private void DoSignOut() {
		PlayGamesPlatform.Instance.SignOut();
	}
}

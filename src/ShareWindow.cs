/*
 * Asks the player to share the game on Facebook through the Soomla profile API in return for 4
 * gold. Accepting attaches two ProfileEvents handlers and either posts at once, if already logged
 * in, or logs in first so that the login handler posts. When a story update finishes, the success
 * handler adds the gold, saves the player definition and detaches both handlers. Declining only
 * reports the choice and detaches them.
 */
using System;
using UnityEngine;
using Soomla.Profile;

public class ShareWindow: BaseWindow
{
	Texture2D goldIcon;

	public ShareWindow(Rect rect, Texture2D goldIcon): base(rect)
	{
		this.goldIcon = goldIcon;
	}

	public override void drawContent(int windowID)
	{
		caption = "No players online?";
		
		GUILayout.Space(20*ratio);
		GUILayout.Label("Tell your friends about the game so that there are more players online.", labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(124*ratio));
		
		GUILayout.Space(10*ratio);
		
		GUILayout.BeginHorizontal();
		// Shows the same 4 that onSocialActionFinished adds to the player's gold.
		GUILayout.Label(new GUIContent(" +4", goldIcon), labelStyle, GUILayout.Width(70*ratio), GUILayout.Height(57*ratio));
		GUILayout.Space(10*ratio);
		if (GUILayout.Button(new GUIContent("Share App on FB"), GUILayout.Width(180*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			// Handlers are attached only on accept; after login, the login handler triggers the
			// share. Those left from an earlier accept whose login or post failed are taken off
			// first, so each is attached once.
			ProfileEvents.OnSocialActionFinished -= onSocialActionFinished;
			ProfileEvents.OnLoginFinished -= onLoginFinished;
			ProfileEvents.OnSocialActionFinished += onSocialActionFinished;
			ProfileEvents.OnLoginFinished += onLoginFinished;
			InfinarioController.Instance.ReportPopupShareAccept();
			// When already logged in the post goes out right away, since no login event will come
			// to trigger it.
			if (SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)) {
				shareGameLinkOnFacebook();
			}
			else {
				SoomlaProfile.Login(Provider.FACEBOOK);
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10*ratio);
		if (GUILayout.Button("No thanks", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			InfinarioController.Instance.ReportPopupShareReject();
			ProfileEvents.OnSocialActionFinished -= onSocialActionFinished;
			ProfileEvents.OnLoginFinished -= onLoginFinished;
		}
	}
	
	/// <summary>
	/// While attached, any finished login event triggers the post; the profile argument is not
	/// used.
	/// </summary>
	private void onLoginFinished(UserProfile userProfile, string payload) {
		shareGameLinkOnFacebook();
	}
	
	private void onSocialActionFinished(Provider provider, SocialActionType action, string payload) {
		// Only a story update counts as success; other social actions leave both handlers
		// attached. The provider argument is not checked.
		if (action.Equals (SocialActionType.UPDATE_STORY)) {
			PlayerDefinition playerDefinition = PreferencesManager.PlayerDefinition;
			// The gold and the shared flag are changed on the definition from PreferencesManager
			// and then written back through SavePlayerDefinition.
			playerDefinition.gold += 4;
			playerDefinition.sharedFacebook = true;
			PreferencesManager.SavePlayerDefinition();
			InfinarioController.Instance.ReportPopupShareSuccess();
			Showing = false;
			// Detaching here means one accept yields at most one reward; another share needs
			// another press of the button.
			ProfileEvents.OnSocialActionFinished -= onSocialActionFinished;
			ProfileEvents.OnLoginFinished -= onLoginFinished;
		}
	}
	
	private void shareGameLinkOnFacebook() {
		// Posts the fixed promotional text with the store link and a picture; the gold comes from
		// onSocialActionFinished, not from this call.
		SoomlaProfile.UpdateStory(Provider.FACEBOOK,
		                          "Check this funny mobile game out! One-on-one ragdoll fighting matches online.",
		                          "Street Fighting 2: Multiplayer",
		                          "Free multiplayer ragdoll fighting game for smartphones.",
		                          "Free multiplayer ragdoll fighting game for smartphones.",
		                          "https://play.google.com/store/apps/details?id=com.example.ragdollfighter",
		                          "http://fightinggame.example/logo_sf2m.png",
		                          "", null);
	}
}

/*
 * Asks the player to rate the game. Each answer hides the window and reports the choice through
 * InfinarioController, and accepting also opens the store listing.
 */
using UnityEngine;

public class RateWindow: BaseWindow
{
	Texture2D goldIcon;

	public RateWindow(Rect rect): base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		caption = "Do you like the game?";
		
		GUILayout.Space(20*ratio);
		GUILayout.Label("Rate the game on Google Play, please.", labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(124*ratio));
		
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button(new GUIContent("Sure"), GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			// The report comes before OpenURL, which hands the link to another app on the device.
			InfinarioController.Instance.ReportPopupRateAccept();
			Application.OpenURL("market://details?id=com.example.ragdollfighter");
		}
		
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button("No thanks", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			InfinarioController.Instance.ReportPopupRateReject();
		}
	}
}

/*
 * Tells the player that an online match needs an Internet connection; its only button, OK, just
 * hides the window and does nothing else.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class NoConnectionWindow: BaseWindow
{
	public NoConnectionWindow(Rect rect): base(rect)
	{
	}

	public override void drawContent(int windowID)
	{
		caption = "No Internet Connection!";

		GUILayout.Space(20*ratio);
		GUILayout.Label("Please, connect to the Internet to play online match.", labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(124*ratio));
		
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button("OK", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
		}
	}
}

/*
 * Shows a fixed error message in a window. When the player presses Continue, it hides the window
 * and asks the multiplayer controller to close the game.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

public class GamePlayErrorWindow: BaseWindow
{
	private GameControllerMultiplayer controller;

	public GamePlayErrorWindow(Rect rect, GameControllerMultiplayer controller): base(rect)
	{
		this.controller = controller;
	}

	public override void drawContent(int windowID)
	{
		caption = "Error";

		GUILayout.Space(20*ratio);
		GUILayout.Label("An error occured.", labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(124*ratio));
		
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button("Continue", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			// The window is hidden first, so it stops being drawn on later frames whatever
			// CloseGame then does.
			Showing = false;
			controller.CloseGame();
		}
	}
}

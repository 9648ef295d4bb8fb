/*
 * Pause menu for a singleplayer match. Continue puts the controller back into PLAYING and restores
 * normal time, and Abort restores normal time and closes the game.
 */
using UnityEngine;

public class SingleplayerPauseWindow: BaseWindow
{
	private GameControllerSingleplayer controller;

	public SingleplayerPauseWindow(Rect rect, GameControllerSingleplayer controller): base(rect)
	{
		this.controller = controller;
	}

	public override void drawContent(int windowID)
	{
		caption = "Pause";

		GUILayout.Space(20*ratio);
		GUILayout.Label("Game paused.", labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(124*ratio));
		
		GUILayout.Space(10*ratio);

		if (GUILayout.Button("Continue", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			controller.State = GameController.GameState.PLAYING;
			// Time.timeScale is global in Unity, so it must go back to 1 for time-scaled updates
			// to run again.
			Time.timeScale = 1.0f;
		}
		
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button("Abort", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			// Reset before CloseGame so nothing after the abort runs at the time scale the pause
			// left in place.
			Time.timeScale = 1.0f;
			Showing = false;
			controller.CloseGame();
		}
	}
}

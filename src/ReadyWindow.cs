/*
 * Shows the opponent's name, record and skill levels before a fight and runs a 15-second countdown
 * from the controller's StartTime. The player can confirm once ten seconds or fewer remain, and at
 * zero the window confirms by itself; either way it calls controller.Ready and hides.
 */
using UnityEngine;

public class ReadyWindow: BaseWindow
{
	GLPlayer player;
	GLPlayer opponent;
	GameController controller;

	public ReadyWindow(Rect rect, GLPlayer player, GLPlayer opponent, GameController controller): base(rect)
	{
		this.player = player;
		this.opponent = opponent;
		this.controller = controller;
	}

	public override void drawContent(int windowID)
	{
		caption = "Ready to fight?";

		// The opponent's stats come in two icon rows, level, wins and losses, then the four skill
		// levels, each icon taken from the controller.
		GUILayout.BeginArea(new Rect(10*ratio, 77*ratio, 260*ratio, 412*ratio));
		
		GUILayout.Label(opponent.Name, labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(57*ratio));
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" " + opponent.Level, controller.i_level), GameController.Instance.frameLabelStyle, GUILayout.Width(100*ratio), GUILayout.Height(57*ratio));
		GUILayout.Space(10*ratio);
		GUILayout.Label(new GUIContent(" " + opponent.Wons, controller.i_wins), GameController.Instance.frameLabelStyle, GUILayout.Width(70*ratio), GUILayout.Height(57*ratio));
		GUILayout.Space(10*ratio);
		GUILayout.Label(new GUIContent(" " + opponent.Looses, controller.i_looses), GameController.Instance.frameLabelStyle, GUILayout.Width(70*ratio), GUILayout.Height(57*ratio));
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10*ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent("" + opponent.HitLvl, controller.i_attack), GameController.Instance.frameLabelStyle, GUILayout.Width(57*ratio), GUILayout.Height(57*ratio));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + opponent.DefenseLvl, controller.i_defense), GameController.Instance.frameLabelStyle, GUILayout.Width(57*ratio), GUILayout.Height(57*ratio));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + opponent.SpecialLvl, controller.i_special), GameController.Instance.frameLabelStyle, GUILayout.Width(57*ratio), GUILayout.Height(57*ratio));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + opponent.SpeedLvl, controller.i_kick), GameController.Instance.frameLabelStyle, GUILayout.Width(57*ratio), GUILayout.Height(57*ratio));
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10*ratio);

		// Seconds left, rounded to a whole number; with StartTime 100 and Time.time 106.4 it is 15
		// - 6.4 = 8.6, shown as 9.
		int timeLeft = Mathf.RoundToInt(15 - (Time.time - controller.StartTime));
		// Checked on each draw, so Ready is sent as soon as a frame sees the countdown at zero or
		// below, even if the player never presses the button.
		if (timeLeft <= 0)
		{
			controller.Ready();
			Showing = false;
		}

		// The && short-circuits, so while more than ten seconds remain no button is drawn at all.
		if (timeLeft <= 10 && GUILayout.Button("Ready (" + timeLeft + ")", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			controller.Ready();
			Showing = false;
		}
		
		GUILayout.EndArea();
	}
}

/*
 * Draws the end-of-match summary after a loss as two columns of caption and value rows. Every
 * value is read from the GameController on each draw, and the Continue button closes the game
 * through that controller.
 */
using UnityEngine;

public class LostWindow: BaseWindow
{
	private GameController controller;

	public LostWindow(Rect rect, GameController controller): base(rect)
	{
		this.controller = controller;

		// Left-aligns the row captions so they line up against the value boxes on the right of
		// each row.
		labelStyle.alignment = TextAnchor.MiddleLeft;
	}

	public override void drawContent(int windowID)
	{
		caption = "You lost";
		
		// Left column area. Each row is a caption, a flexible gap and a value box in the
		// controller's frame style, all scaled by ratio.
		GUILayout.BeginArea(new Rect(10*ratio, 67*ratio, 240*ratio, 412*ratio));
			GUILayout.BeginHorizontal();
			GUILayout.Label("Duration:", labelStyle, GUILayout.Width(160*ratio), GUILayout.Height(57*ratio));
			GUILayout.FlexibleSpace();
			GUILayout.Label(FormattedDuration(controller.PlayingDelta), controller.frameLabelStyle, GUILayout.Width(70*ratio), GUILayout.Height(57*ratio));
			GUILayout.EndHorizontal();
			
			GUILayout.Space(10*ratio);
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Damage:", labelStyle, GUILayout.Width(160*ratio), GUILayout.Height(57*ratio));
			GUILayout.FlexibleSpace();
			// Damage is a fraction shown as a rounded percentage; for example 0.456 becomes 45.6
			// and is shown as "46%".
			GUILayout.Label(Mathf.RoundToInt(controller.Damage * 100) + "%", controller.frameLabelStyle, GUILayout.Width(70*ratio), GUILayout.Height(57*ratio));
			GUILayout.EndHorizontal();
			
			GUILayout.Space(10*ratio);
			
			GUILayout.BeginHorizontal();
			// The reward and XP rows narrow the caption to 120 and widen the value to 100 so the
			// icon fits beside the number.
			GUILayout.Label("Reward:", labelStyle, GUILayout.Width(120*ratio), GUILayout.Height(57*ratio));
			GUILayout.FlexibleSpace();
			// A loss always shows a coin reward of zero here.
			GUILayout.Label(new GUIContent(" 0", controller.i_coins), controller.frameLabelStyle, GUILayout.Width(100*ratio), GUILayout.Height(57*ratio));
			GUILayout.EndHorizontal();
		GUILayout.EndArea();
		// The right column starts 300 scaled units from the left and uses the same row layout as
		// the left one.
		GUILayout.BeginArea(new Rect(300*ratio, 67*ratio, 240*ratio, 412*ratio));
			GUILayout.BeginHorizontal();
			GUILayout.Label("Max Combo:", labelStyle, GUILayout.Width(160*ratio), GUILayout.Height(57*ratio));
			GUILayout.FlexibleSpace();
			GUILayout.Label(controller.Player.MaxCombo + "", controller.frameLabelStyle, GUILayout.Width(70*ratio), GUILayout.Height(57*ratio));
			GUILayout.EndHorizontal();
			
			GUILayout.Space(10*ratio);
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Kicks:", labelStyle, GUILayout.Width(160*ratio), GUILayout.Height(57*ratio));
			GUILayout.FlexibleSpace();
			GUILayout.Label(controller.Player.Kicks + "", controller.frameLabelStyle, GUILayout.Width(70*ratio), GUILayout.Height(57*ratio));
			GUILayout.EndHorizontal();
		
			GUILayout.Space(10*ratio);
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("XP Points:", labelStyle, GUILayout.Width(120*ratio), GUILayout.Height(57*ratio));
			GUILayout.FlexibleSpace();
			GUILayout.Label(new GUIContent(" +" + controller.XpPoints, controller.i_xp), controller.frameLabelStyle, GUILayout.Width(100*ratio), GUILayout.Height(57*ratio));
			GUILayout.EndHorizontal();
		GUILayout.EndArea();

		// The button gets its own area below both columns, centred: 145 + 260/2 = 275, the middle
		// of the 10 to 540 span the columns cover.
		GUILayout.BeginArea(new Rect(145*ratio, 278*ratio, 260*ratio, 57*ratio));
		if (GUILayout.Button("Continue", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
			controller.CloseGame();
		}
		
		GUILayout.EndArea();
	}
}

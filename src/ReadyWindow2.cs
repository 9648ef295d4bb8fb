/*
 * Shows the player and the opponent side by side before a match: the player on the left and the
 * opponent on the right, each with name, level, wins, losses and four skill levels. Pressing Ready
 * calls controller.Ready and hides the window. There is no countdown here, unlike ReadyWindow, so
 * the window stays until the button is pressed.
 */
using UnityEngine;

public class ReadyWindow2: BaseWindow
{
	GLPlayer player;
	GLPlayer opponent;
	GameController controller;

	public ReadyWindow2(Rect rect, GLPlayer player, GLPlayer opponent, GameController controller): base(rect)
	{
		this.player = player;
		this.opponent = opponent;
		this.controller = controller;
	}

	public override void drawContent(int windowID)
	{
		caption = "Ready to start?";
		
		// The left column is 260 wide and holds the player's card; the opponent's card starts at x
		// 270, which leaves a 10-unit gap between the two.
		GUILayout.BeginArea(new Rect(0, 77, 260, 412));
		
		GUILayout.Label(player.Name, labelStyle, GUILayout.Width(260), GUILayout.Height(57));
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		// Level, wins and losses share one row: 100 + 70 + 70 wide plus two 10-unit gaps, 260 in
		// all, exactly the column width.
		GUILayout.Label(new GUIContent(" " + player.Level, controller.i_level), GameController.Instance.frameLabelStyle, GUILayout.Width(100), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent(" " + player.Wons, controller.i_wins), GameController.Instance.frameLabelStyle, GUILayout.Width(70), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent(" " + player.Looses, controller.i_looses), GameController.Instance.frameLabelStyle, GUILayout.Width(70), GUILayout.Height(57));
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		// The four skill values fill the next row at 57 each with three 10-unit gaps, 258 in
		// total, so they fit the 260 column.
		GUILayout.Label(new GUIContent("" + player.HitLvl, controller.i_attack), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + player.DefenseLvl, controller.i_defense), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + player.SpecialLvl, controller.i_special), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + player.SpeedLvl, controller.i_kick), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(270, 77, 260, 412));
		
		// Same card layout as the player's, except that no space follows the name here.
		GUILayout.Label(opponent.Name, labelStyle, GUILayout.Width(260), GUILayout.Height(57));
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" " + opponent.Level, controller.i_level), GameController.Instance.frameLabelStyle, GUILayout.Width(100), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent(" " + opponent.Wons, controller.i_wins), GameController.Instance.frameLabelStyle, GUILayout.Width(70), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent(" " + opponent.Looses, controller.i_looses), GameController.Instance.frameLabelStyle, GUILayout.Width(70), GUILayout.Height(57));
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent("" + opponent.HitLvl, controller.i_attack), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + opponent.DefenseLvl, controller.i_defense), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + opponent.SpecialLvl, controller.i_special), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.Space(10);
		GUILayout.Label(new GUIContent("" + opponent.SpeedLvl, controller.i_kick), GameController.Instance.frameLabelStyle, GUILayout.Width(57), GUILayout.Height(57));
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		// The Ready button has its own area below both cards, 278 from the top of the window.
		GUILayout.BeginArea(new Rect(145, 278, 260, 57));
		if (GUILayout.Button("Ready", GUILayout.Width(260), GUILayout.Height(57))) 
		{
			controller.Ready();
			Showing = false;
		}
		
		GUILayout.EndArea();
	}
}

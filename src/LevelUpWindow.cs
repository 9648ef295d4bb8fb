/*
 * Congratulates the player on a new level. The caller sets the public level field, and the window
 * draws the icon, the level number and an OK button that only hides it.
 */
using UnityEngine;

public class LevelUpWindow: BaseWindow
{
	private MenuScreen menuScreen;
	/// <summary>
	/// Read on every draw, so a change made while the window is showing appears in the text at
	/// once.
	/// </summary>
	public int level;
	public Texture2D levelUpIcon;
	
	public LevelUpWindow(Rect rect, MenuScreen menuScreen, Texture2D levelUpIcon): base(rect)
	{
		this.menuScreen = menuScreen;
		this.levelUpIcon = levelUpIcon;
	}
	
	public override void drawContent(int windowID)
	{
		caption = "Congratulations!";
		
		GUILayout.Space(20*ratio);
		GUILayout.Label(levelUpIcon, iconStyle, GUILayout.Width(260*ratio), GUILayout.Height(57*ratio));
		GUILayout.Label("You reached level " + level, labelStyle, GUILayout.Width(260*ratio), GUILayout.Height(57*ratio));
		
		GUILayout.Space(10*ratio);
		
		// The flexible spaces on both sides centre the OK button in its row.
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		if (GUILayout.Button("OK", GUILayout.Width(260*ratio), GUILayout.Height(57*ratio))) 
		{
			Showing = false;
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}

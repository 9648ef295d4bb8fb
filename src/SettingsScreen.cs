/*
 * Shows toggles for sound effects, music and vibration in the left column and a back button in the
 * right column. Each toggle writes straight into playerDef on every GUI pass. The values are
 * persisted only when back is pressed, just before PreviousScreen.
 */
using UnityEngine;

public class SettingsScreen : MenuScreen
{
	public SettingsScreen()
		: base()
	{
		OnScreenChanged();
	}
	
	protected override void OnScreenChanged()
	{
	}
	
	protected override void LeftColumn()
	{
		// Blank label of the standard 57-unit row height makes the first toggle start one row
		// down.
		GUILayout.Label("",Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.BeginHorizontal();
		GUILayout.Space(60 * ratio);
		// Toggle returns the new state, so this assignment is what records a click; without it the
		// setting would never change.
		playerDef.sound = GUILayout.Toggle(playerDef.sound, "", GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("Sound effects",Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		GUILayout.BeginHorizontal();
		GUILayout.Space(60 * ratio);
		playerDef.music = GUILayout.Toggle(playerDef.music, "", GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("Music",Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		GUILayout.BeginHorizontal();
		GUILayout.Space(60 * ratio);
		playerDef.vibrate = GUILayout.Toggle(playerDef.vibrate, "", GUILayout.Width(64 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("Vibrate",Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
	}
	
	protected override void RightColumn()
	{
		// Five blank 57-unit rows, each followed by 10 units of space, put the back button in the
		// sixth row, 5 x 67 = 335 scaled units down the column.
		GUILayout.Label("",Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("",Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("",Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("",Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("",Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.BeginHorizontal();
		GUILayout.Label("");
		if (GUILayout.Button(i_back,Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio)))
		{
			// Saving before PreviousScreen stores all toggle changes made on this screen in one
			// write.
			PreferencesManager.SavePlayerDefinition();
			PreviousScreen();
		}
		GUILayout.EndHorizontal();
	}
}

/*
 * Lets the player pick another special ability and, on leaving, applies the new choice with the
 * special level reset to zero. The constructor copies the stored specialSkillId into both skillId
 * and skillIdFormer; the grid then changes only skillId. The back button compares the two to
 * decide whether anything is saved, and in either case continues to tournament selection.
 */
using UnityEngine;

public class SpecialAbilityScreen : MenuScreen
{
	/// <summary>
	/// Ability id as loaded; compared on exit so that keeping the original ability leaves
	/// specialLvl untouched.
	/// </summary>
	int skillIdFormer;
	int skillId;
	string[] skillsLabels = {"Energy Ball", "Armor", "Invisibility"};
	
	public SpecialAbilityScreen()
		: base()
	{
		OnScreenChanged();
		skillId = PreferencesManager.PlayerDefinition.specialSkillId;
		skillIdFormer = skillId;
	}
		
	protected override void DoDrawGUI()
	{
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 270 * ratio, Screen.height / 2 - 196 * ratio, 540 * ratio, 412 * ratio));
		GUILayout.Label("Select your special ability:",GUILayout.Width(530 * ratio),GUILayout.Height(57*ratio));
		skillId = GUILayout.SelectionGrid(skillId, skillsLabels, 3, Menu.Instance.selectionGridStyle, GUILayout.Width(530 * ratio), GUILayout.Height(67 * ratio));

		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent("\nrelease energy to hit an opponent",i_special_energy), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
		GUILayout.Space(10*ratio);
		GUILayout.Label(new GUIContent("\nturn on to protect you against hits",i_special_armor), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
		GUILayout.Space(10*ratio);
		GUILayout.Label(new GUIContent("\nturn on to hide from an opponent",i_special_invisibility), Menu.Instance.specialAbilityStyle, GUILayout.Width(170 * ratio), GUILayout.Height(124 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10*ratio);
		// GUIStyle is a reference type, so this changes the shared emptyStyle used by other
		// screens; the colour is set back to black right after the warning so later labels with
		// that style are drawn in black.
		GUIStyle style = Menu.Instance.emptyStyle;
		style.normal.textColor = new Color(158.0f/255.0f,0.0f,1.0f);
		GUILayout.Label(new GUIContent(" If you change your special ability, your special skill level will\n restart from zero!",i_special), style, GUILayout.Width(530 * ratio),GUILayout.Height(57*ratio));
		style.normal.textColor = Color.black;
		GUILayout.Space(10*ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("");
		if (GUILayout.Button(i_back,Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio)))
		{
			// Switching to Armor and back to Energy Ball before pressing back counts as no change,
			// since only the final skillId is compared.
			if (skillIdFormer != skillId)
			{
				PreferencesManager.PlayerDefinition.specialSkillId = skillId;
				// The level reset and the new id are stored together by the single
				// SavePlayerDefinition call.
				PreferencesManager.PlayerDefinition.specialLvl = 0;
				PreferencesManager.SavePlayerDefinition();
			}
			
			NextScreen(new TournamentSelectionScreen(), new MainMenuScreen());
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	protected override void LeftColumn()
	{
		
	}
	
	protected override void RightColumn()
	{
		
	}
	
	protected override void OnScreenChanged()
	{
	}
	
}

/*
 * Collects a nickname and a special-ability choice, then on Continue stores both in the player
 * definition, saves multiplayer tournament progress built from 0 and moves to tournament
 * selection. All drawing happens in DoDrawGUI inside one centred area; the column hooks and
 * OnScreenChanged are empty. The fields nick and skillId keep their values between immediate-mode
 * GUI passes, so an edit made in one frame is still there in the next. Nothing is written to
 * preferences until Continue is pressed.
 */
using UnityEngine;

public class ProfileScreen : MenuScreen
{
	/// <summary>
	/// Index into skillsLabels picked in the selection grid; starts at 0 and is stored as
	/// specialSkillId on Continue.
	/// </summary>
	int skillId;
	string nick= "Nickname";
	/// <summary>
	/// Grid labels in the same order as the three description labels below, so grid index and
	/// description line up.
	/// </summary>
	string[] skillsLabels = {"Energy Ball", "Armor", "Invisibility"};
	public ProfileScreen()
		: base()
	{
		OnScreenChanged();
	}
		
	protected override void DoDrawGUI()
	{
		// Area of 540 by 412 scaled units centred on the screen: for 1280x720 with ratio 1 its
		// corner is at (370, 164). Each Begin call in this method needs its matching End before
		// the method returns.
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 270 * ratio, Screen.height / 2 - 196 * ratio, 540 * ratio, 412 * ratio));
		GUILayout.BeginHorizontal();
		GUILayout.Label("Enter your nickname:", GUILayout.Width(260 * ratio),GUILayout.Height(57*ratio));
		GUILayout.Space(10*ratio);
		// TextField returns the edited text, so assigning it back to nick is what keeps typed
		// characters across passes.
		nick = GUILayout.TextField(nick, GUILayout.Width(260 * ratio),GUILayout.Height(57*ratio));
		GUILayout.EndHorizontal();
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
		GUILayout.BeginHorizontal();
		GUILayout.Label("Special ability could be changed later.",Menu.Instance.emptyStyle, GUILayout.Width(260 * ratio),GUILayout.Height(57*ratio));
		GUILayout.Space(10*ratio);
		
		if (GUILayout.Button("Continue", Menu.Instance.yellowButtonStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))//CONTINUE
		{
			// Preferences change only inside this branch, so leaving the screen any other way
			// stores nothing; the profile is saved before the tournament progress.
			PreferencesManager.PlayerDefinition.nick = nick;
			PreferencesManager.PlayerDefinition.specialSkillId = skillId;
			PreferencesManager.SavePlayerDefinition();
			
			PreferencesManager.SaveMultiplayerTournamentProgress(new MultiplayerTournamentProgress(0));
			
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

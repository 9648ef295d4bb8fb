/*
 * Shows the player's money and four skill levels and lets each level be bought one step at a time.
 * Every upgrade row follows the same sequence: price the next level with GLCostCalculator, disable
 * the button through GUI.enabled when that price is not affordable, and on a click spend the
 * money, raise the level, save the player definition and report the new level to
 * InfinarioController. The special and kick rows stop at level 10 and draw a blank placeholder
 * instead of a button. The right column can also open SpecialAbilityScreen or go back with
 * PreviousScreen.
 */
using UnityEngine;

public class SkillsScreen : MenuScreen
{
	public SkillsScreen()
		: base()
	{
		OnScreenChanged();
	}
	
	protected override void OnScreenChanged()
	{
	}
	
	protected override void LeftColumn()
	{
		GUILayout.BeginHorizontal();
		// A leading space keeps the money amount apart from the coin icon.
		GUILayout.Label(new GUIContent(" " + playerDef.money, i_coins), Menu.Instance.frameStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" " + playerDef.hitLvl, i_attack), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("Strength" + "\n(How big hits you make)",Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		
		// The price is for hitLvl + 1, the level being bought: at level 3 the button prices level
		// 4.
		if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.hitLvl + 1)))
		{
			// Only controls drawn while GUI.enabled is false are greyed out; the reset to true
			// after the button keeps the rest of the column active.
			GUI.enabled = false;
		}
		if (GUILayout.Button("UPGRADE (" + GLCostCalculator.calculateSkillUpgradeCost(playerDef.hitLvl + 1) + ")", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
		{
			// Money is spent before the level rises, so the cost still uses the old level plus
			// one; swapping these lines would charge for the level after the one bought.
			GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.hitLvl + 1));
			playerDef.hitLvl++;
			PreferencesManager.SavePlayerDefinition();
			// The reported value is the level after the increment.
			InfinarioController.Instance.ReportUpgrade("offense", playerDef.hitLvl);
		}
		GUI.enabled = true;
		GUILayout.Space(10 * ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" " + playerDef.defenseLvl, i_defense), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("Endurance" + "\n(How many hits you can get)",Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		
		if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.defenseLvl + 1)))
		{
			GUI.enabled = false;
		}
		if (GUILayout.Button("UPGRADE (" + GLCostCalculator.calculateSkillUpgradeCost(playerDef.defenseLvl + 1) + ")", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
		{
			GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.defenseLvl + 1));
			playerDef.defenseLvl++;
			PreferencesManager.SavePlayerDefinition();
			InfinarioController.Instance.ReportUpgrade("defense", playerDef.defenseLvl);
		}
		GUI.enabled = true;
	}
	
	protected override void RightColumn()
	{
		if (GUILayout.Button("Change special", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
		{
			// Opens SpecialAbilityScreen, handing this instance as the second NextScreen argument.
			NextScreen(new SpecialAbilityScreen(), this);
		}
		GUILayout.Space(10 * ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" " + playerDef.specialLvl, i_special), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("Special"
						+ "\n(How often you can use it)"
						+ "\nmax 10",Menu.Instance.emptyStyle, GUILayout.Width(200 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		
		// Affordability is checked before the cap, so at level 10 GUI.enabled can be false only
		// while the placeholder label is drawn, and it is reset right after.
		if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.specialLvl + 1)))
		{
			GUI.enabled = false;
		}
		// Cap of 10: at specialLvl 9 the button buys level 10, and from the next GUI pass the
		// blank label takes its place.
		if (playerDef.specialLvl < 10)
		{
			if (GUILayout.Button("UPGRADE (" + GLCostCalculator.calculateSkillUpgradeCost(playerDef.specialLvl + 1) + ")", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
			{
				GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.specialLvl + 1));
				playerDef.specialLvl++;
				PreferencesManager.SavePlayerDefinition();
				InfinarioController.Instance.ReportUpgrade("special", playerDef.specialLvl);
			}
		}
		else
		{
			// Blank label of the button's 57-unit height keeps the rows below in the same position
			// when the button is hidden.
			GUILayout.Label("",GUILayout.Height(57*ratio));
		}
		GUI.enabled = true;
		
		GUILayout.Space(10 * ratio);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(new GUIContent(" " + playerDef.kickLvl, i_kick), Menu.Instance.frameStyle, GUILayout.Width(60 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label("Endurance"
		                + "\n(How often you can kick)"
						+ "\nmax 10",Menu.Instance.emptyStyle, GUILayout.Width(190 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.EndHorizontal();
		GUILayout.Space(10 * ratio);
		
		if (!GLCostCalculator.haveEnoughMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.kickLvl + 1)))
		{
			GUI.enabled = false;
		}
		// Same cap and placeholder as the special row, applied to kickLvl.
		if (playerDef.kickLvl < 10)
		{
			if (GUILayout.Button("UPGRADE (" + GLCostCalculator.calculateSkillUpgradeCost(playerDef.kickLvl + 1) + ")", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
			{
				GLCostCalculator.spendMoney(GLCostCalculator.calculateSkillUpgradeCost(playerDef.kickLvl + 1));
				playerDef.kickLvl++;
				PreferencesManager.SavePlayerDefinition();
				InfinarioController.Instance.ReportUpgrade("kick", playerDef.kickLvl);
			}
		}
		else
		{
			GUILayout.Label("",GUILayout.Height(57*ratio));
		}
		// Restoring the enabled state here keeps the back button clickable even when the kick
		// upgrade is unaffordable.
		GUI.enabled = true;
		
		GUILayout.Space(10 * ratio);
		GUILayout.BeginHorizontal();
		GUILayout.Label("");
		if (GUILayout.Button(i_back,Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio)))
		{
			PreviousScreen();
		}
		GUILayout.EndHorizontal();
	}
}

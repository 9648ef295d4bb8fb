using UnityEngine;

/// <summary>
/// Cost calculator. Useful to calculate all costs during progress.
/// </summary>
public class GLCostCalculator
{
	
	/// <summary>
	/// Calculates the skill upgrade cost.
	/// </summary>
	/// <returns>
	/// The skill upgrade cost.
	/// </returns>
	/// <param name='newLvl'>
	/// New lvl.
	/// </param>
	public static float calculateSkillUpgradeCost(int newLvl)
 	{
 		// This is 10 times the triangular number of newLvl. For example, level 3 costs 10*(9+3)/2
 		// = 60, and level 1 costs 10.
 		return 10 * ((Mathf.Pow(newLvl,2)+newLvl)/2);
 	}
	
	/// <summary>
	/// Determines whether instance have enough money.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance have enough money; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='cost'>
	/// Cost.
	/// </param>
	public static bool haveEnoughMoney(float cost)
	{
		return PreferencesManager.PlayerDefinition.money >= cost;
 	}
	
	/// <summary>
	/// Determines whether instance have enough gold.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance have enough gold; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='cost'>
	/// Cost.
	/// </param>
	public static bool haveEnoughGold(float cost)
	{
		return PreferencesManager.PlayerDefinition.gold >= cost;
 	}
	
	/// <summary>
	/// Determines whether instance have enough xp.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance have enough xp; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='minimumXP'>
	/// Minimum x.
	/// </param>
	public static bool haveEnoughXP(float minimumXP)
	{
		return PreferencesManager.PlayerDefinition.ptsXP >= minimumXP;
 	}
	
	/// <summary>
	/// Spends the money.
	/// </summary>
	/// <param name='money'>
	/// Money.
	/// </param>
	public static void spendMoney(float money)
	{
		Debug.Log("money "+PreferencesManager.PlayerDefinition.money);
		PreferencesManager.PlayerDefinition.money = PreferencesManager.PlayerDefinition.money-money;
		// Money is persisted right after the deduction. No check against the balance is made here,
		// so callers check haveEnoughMoney first.
		PreferencesManager.SavePlayerDefinition();
		Debug.Log("money "+PreferencesManager.PlayerDefinition.money);
 	}
	
	/// <summary>
	/// Calculates the next level xp.
	/// </summary>
	/// <returns>
	/// Xp.
	/// </returns>
	/// <param name='newLvl'>
	/// New lvl.
	/// </param>
	public static float calculateNextLevelXp(int newLvl)
	{
 		// This is 150 times the triangular number of newLvl+1. For example, newLvl 2 needs
 		// 150*(9+3)/2 = 900.
 		return 150 * ((Mathf.Pow(newLvl+1,2)+(newLvl+1))/2);
 	}
}

/*
 * Static formulas that turn match results into coins and XP. Every value scales with round(5 *
 * level) or with the tournament id.
 */
using UnityEngine;

public class GLRewardCalculator
{
	public GLRewardCalculator ()
	{
	}


	/// <summary>
	/// Remaining life picks a tier of 3, 2 or 1 that is multiplied by round(5 * level), so level 4
	/// with 0.5 left gives 2 * 20 = 40.
	/// </summary>
	public static int calculateReward(int level, float time, float lifeRemaining, int maxCombo, int kicks) {
		int reward = 0;


		// Based on life remaining
		if (lifeRemaining >= 0.66f) {
			reward = 3;
		} else if (lifeRemaining >= 0.33f) {
			reward = 2;
		} else  {
			reward = 1;
		}

		reward *= Mathf.RoundToInt (5f * level);

		return reward;
	}

	/// <summary>
	/// A win gives three times the reward, 120 in that example. A loss uses 2 or 1 depending on
	/// whether lifeDemage is at least 0.5, times round(5 * level) * 2, so level 4 with 0.6 gives
	/// 80.
	/// </summary>
	public static int calculateXpPoints (int level, float time, float lifeRemaining, float lifeDemage, int maxCombo, int kicks) {
		int xp = 0;
		
		if (lifeRemaining > 0) {
			xp = calculateReward (level, time, lifeRemaining, maxCombo, kicks) * 3;
		}else{

			if(lifeDemage >= 0.5f)
			{
				xp=2;
			}else{
				xp=1;
			}
			
			xp = xp * Mathf.RoundToInt(5f * level)*2;
		}

		return xp;
	}

	/// <summary>
	/// All three tournament rewards equal 10 * tournamentId, for example 30 for tournament 3.
	/// </summary>
	public static int calculateRewardCompleted(int tournamentId) {
		return Mathf.RoundToInt(5 * tournamentId)*2;
	}

	public static int calculateRewardMedal(int tournamentId) {
		return Mathf.RoundToInt(5 * tournamentId)*2;
	}

	public static int calculateRewardBelt(int tournamentId) {
		return Mathf.RoundToInt(5 * tournamentId)*2;
	}
}

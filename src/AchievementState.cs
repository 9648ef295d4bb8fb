/*
 * Bundles a player's achievement progress: counters for level, games played and won, medals and
 * belts, plus flags for single events such as a won game or win streaks of 3 and 10. Everything
 * starts at zero or false.
 */
using UnityEngine;

public class AchievementState  {


	public int level;
	// The 100-wins and level-10 achievements keep baselines of their own.
	public int level10;

	public int gamesPlayed;
	public int gamesWon;
	public int gamesWon100;
	public int medalsWon;
	public int beltsWon;

	public bool medalWon;
	public bool beltWon;
	public bool gameWon;
	public bool gamesWonInRow3;
	public bool gamesWonInRow10;

	public bool tournamentCompleted;

	public AchievementState(){
		
		level       = 0;
		
		gamesPlayed = 0;
		gamesWon    = 0;
		medalsWon   = 0;
		beltsWon    = 0;

		tournamentCompleted = false;
		
		medalWon    = false;
		beltWon     = false;
		gameWon     = false;
		gamesWonInRow3 = false;
		gamesWonInRow10 = false;

	}

}

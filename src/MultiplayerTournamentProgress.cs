/// <summary>
/// Keeps per-tournament statistics: how often it was played, completed, medalled and won, game
/// totals, win and loss streaks, two GameReport arrays and status flags. Both constructors start
/// the arrays empty rather than null, and only the id-taking one sets tournamentId.
/// </summary>
public class MultiplayerTournamentProgress
{


	public MultiplayerTournamentProgress (int tournamentId)
	{
		this.gamesReports = new GameReport[0];
		this.totalGamesReports = new GameReport[0];
		this.tournamentId = tournamentId;
	}
	
	public MultiplayerTournamentProgress ()
	{
		this.gamesReports = new GameReport[0];
		this.totalGamesReports = new GameReport[0];
	}


	public int tournamentId;
	public int tournamentPlayedTimes;
	public int tournamentCompletedTimes;
	public int tournamentMedalTimes;
	public int tournamentWonTimes;

	public int gamesWon;
	public int gamesLost;

	public bool lastGameWon;

	public int gamesWonInRow;
	public int gamesLostInRow;

	public int gamesPlayed;
	public int gamesPlayedFinished;

	public GameReport[] gamesReports;
	public GameReport[] totalGamesReports;

	public bool completed;
	public bool medal;
	public bool belt;
	public bool entered;
}

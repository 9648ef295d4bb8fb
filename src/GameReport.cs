/// <summary>
/// Carries one game's results: hit counts, duration, outcome, points, reward, combos, both sides'
/// remaining health and obstacles hit.
/// </summary>
public class GameReport
{

    public int outgoingHits;
	public int incommingHits;	
	public float duration;
	public bool won;
	public int points;
	public int reward;
	public int combos;
	public int maxCombo;
    public int defenseHits;
    public float healthRemaining;
    public float opponentsHealthRemaining;
	public int obstaclesHit;
	
	public GameReport ()
	{
		
	}
	
}

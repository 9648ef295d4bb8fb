/// <summary>
/// Recovers the player's life once through the game controller, with a flat 20-second reload that
/// special level does not change.
/// </summary>
public class GLSpecialSkillRecovery : GLSpecialSkill
{
	public GLSpecialSkillRecovery (int level, GLPlayer player) : base(level, player)
	{
		this.level = level;
		this.timeToReload= 20;
	}
	
	protected override void FireImpactStarted ()
	{
		GameController.Instance.RecoverLife(this.player);
		
		this.FireImpactEnded();
	}
	
	protected override void FireImpactEnded ()
	{
	}
}

/// <summary>
/// Slows the firing player's opponents through the game controller, and Update restores their speed
/// once after duration (7) seconds. The reload is a flat 22 seconds, because
/// RecalculateReloadTimeWithLvl is not called, so special level has no effect on it.
/// </summary>
public class GLSpecialSkillTimeFreeze : GLSpecialSkill
{
	private float duration = 7;
	
	public GLSpecialSkillTimeFreeze (int level, GLPlayer player) : base(level, player)
	{
		this.level = level;	
		this.timeToReload = 22;
	}
	
	protected override void FireImpactStarted ()
	{
		base.FireImpactStarted ();

		GameController.Instance.SlowSpeedOpponents(this.player);
	}
	
	protected override void FireImpactEnded ()
	{
		base.FireImpactEnded ();
		
		GameController.Instance.NormalSpeedOpponents();
	}
	
	
	public override void Update ()
	{
		base.Update ();
		
		// Opponents return to normal speed duration seconds after firing; duration is separate
		// from effectDuration.
		if (this.fired && (UnityEngine.Time.time > (this.firedTime+this.duration))) {
			this.FireImpactEnded();
		}
	}
	
}

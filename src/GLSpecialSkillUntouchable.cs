public class GLSpecialSkillUntouchable : GLSpecialSkill
{
	private float duration = 7;
	
	public GLSpecialSkillUntouchable (int level, GLPlayer player) : base(level, player)
	{
		this.level = level;
		this.timeToReload = 22;
		// effectDuration keeps the base value of 7, so the reload at level 0 is 22 + 7 = 29.
		this.RecalculateReloadTimeWithLvl();
	}
	
	protected override void FireImpactStarted ()
	{
		base.FireImpactStarted ();
		
		GameController.Instance.SetUntouchable(this.player);
	}
	
	protected override void FireImpactEnded ()
	{
		base.FireImpactEnded ();
		
		GameController.Instance.UnsetUntouchable(this.player);
	}
	
	
	public override void Update ()
	{
		base.Update ();
		
		// Ends after duration, not effectDuration.
		if (this.fired && (UnityEngine.Time.time > (this.firedTime+this.duration))) {
			this.FireImpactEnded();
		}
	}
	
}

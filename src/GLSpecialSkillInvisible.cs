public class GLSpecialSkillInvisible : GLSpecialSkill
{
	public GLSpecialSkillInvisible (int level, GLPlayer player) : base(level, player)
	{
		this.level = level;
		this.timeToReload = 24;
		this.effectDuration = 7;
		// Runs after the base and effectDuration are set because the formula reads both.
		this.RecalculateReloadTimeWithLvl();
	}
	
	protected override void FireImpactStarted ()
	{
		base.FireImpactStarted ();

		this.player.Invisible = true;
		
		GameController.Instance.SetInvisible(this.player);
	}
	
	protected override void FireImpactEnded ()
	{
		base.FireImpactEnded ();

		this.player.Invisible = false;
			
		GameController.Instance.UnsetInvisible(this.player);
	}
	
	
	public override void Update ()
	{
		base.Update ();
		
		// Invisibility ends effectDuration seconds after firing; checking fired stops it from ending twice.
		if (this.fired && (UnityEngine.Time.time > (this.firedTime+this.effectDuration))) {
			this.FireImpactEnded();
		}
		
		
	}
	
}

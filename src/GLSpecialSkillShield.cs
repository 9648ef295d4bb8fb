/// <summary>
/// Makes the player untouchable through the game controller, and Update clears that once,
/// effectDuration seconds after firing. The reload is 24 plus the 7-second effect, minus 7.5% of 24
/// per special level, so level 2 gives 27.4.
/// </summary>
public class GLSpecialSkillShield : GLSpecialSkill
{
	public GLSpecialSkillShield (int level, GLPlayer player) : base(level, player)
	{
		this.level = level;
		this.timeToReload = 24;
		this.effectDuration = 7;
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
		
		// Untouchable ends effectDuration seconds after firing, and the same 7 was added to the reload.
		if (this.fired && (UnityEngine.Time.time > (this.firedTime+this.effectDuration))) {
			this.FireImpactEnded();
		}
		
		
	}
	
}

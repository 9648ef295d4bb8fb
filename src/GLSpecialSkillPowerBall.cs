/*
 * A special skill that spawns a power ball through the game controller when fired and destroys it
 * when the impact ends.
 */
using UnityEngine;

public class GLSpecialSkillPowerBall : GLSpecialSkill
{
	private GameObject powerBallGameObject;
	
	private float scale;
	
	public GLSpecialSkillPowerBall (int level, GLPlayer player) : base(level, player)
	{
		this.level = level;
		// With effectDuration 0, the level formula only subtracts, so special level 2 gives 24 -
		// 3.6 = 20.4 s.
		this.timeToReload = 24;
		this.effectDuration = 0;
		this.RecalculateReloadTimeWithLvl();
	}

	protected override void FireImpactStarted ()
	{
		base.FireImpactStarted ();
		
		// The controller may return null, in which case no tag is set.
		this.powerBallGameObject = GameController.Instance.FirePowerBall(this.player);
		if (this.powerBallGameObject != null) {
			// Tags the ball with the owner's player id as a string, so the ball can be told apart
			// by its owner.
			this.powerBallGameObject.tag = this.player.PlayerId.ToString ();
		}
	
	}
	
	protected override void FireImpactEnded ()
	{
		base.FireImpactEnded ();
		
		// Destroys the ball only if one exists, then clears the reference. With effectDuration at 0, the level
		// formula adds nothing to the reload.
		if (this.powerBallGameObject != null) {
			GameController.Instance.DestroyPowerBall(this.powerBallGameObject);
		}
		
		this.powerBallGameObject = null;
		
		// Resets scale along with the reference, so the next fire starts from 0.
		this.scale = 0.0f;
	}
	
	
	public override void Update ()
	{
		base.Update ();

	}
	
	public GameObject PowerBallGameObject {
		get {
			return this.powerBallGameObject;
		}
		set {
			powerBallGameObject = value;
		}
	}
}

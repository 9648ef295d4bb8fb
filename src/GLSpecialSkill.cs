using UnityEngine;

/// <summary>
/// Base for timed special moves. Fire works only while enabled, and Update re-enables the move
/// timeToReload seconds after the last fire.
/// </summary>
public class GLSpecialSkill
{
	protected bool enabled = false;
	
	protected int level;
	
	protected float firedTime = 0;
	
	protected float timeToReload = 20; // in seconds
	
	protected float effectDuration = 7; // in seconds
	
	protected GLPlayer player;

	protected bool fired= false;

	public GLSpecialSkill (int level, GLPlayer player)
	{
		this.level = level;
		this.player = player;
		// Timing starts at construction, so the first use waits a full reload.
		firedTime = Time.time;
	}
	
	/// <summary>
	/// Each special level removes 7.5% of the reload, then effectDuration is added, e.g. 24 at
	/// level 2 with effectDuration 7 gives 24 - 3.6 + 7 = 27.4.
	/// </summary>
	protected void RecalculateReloadTimeWithLvl () {
		this.timeToReload = this.timeToReload - (0.075f * (this.timeToReload * this.player.SpecialLvl)) + this.effectDuration;
	}
	
	public void Fire () {
		if (this.enabled) {
			this.firedTime = Time.time;
			this.enabled = false;
			
			this.FireImpactStarted();
		}
	}
	
	public virtual void Update () {
		if (!this.enabled && ((Time.time-this.firedTime) >= this.timeToReload)) {
			this.enabled = true;
		}
	}
	
	protected virtual void FireImpactStarted () {
		this.fired = true;
	}
	
	protected virtual void FireImpactEnded () {
		this.fired = false;
	}
	
	public float ReloadRatio () {
		return Mathf.Min(((Time.time-firedTime) / this.timeToReload), 1);
	}
	
	public bool Enabled{
		get
		{
			return this.enabled;
		}
		set
		{
			this.enabled = value;
			this.firedTime = 0; // To keep this through the relaunch
		}
	}
	
	public bool Fired {
		get {
			return fired;
		}
		set {
			fired = value;
		}
	}
	
}

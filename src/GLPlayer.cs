/*
 * Holds one fighter's combat state and stats for a match: life, levels, combo, kick charge and
 * equipped gear. The longer constructors derive starting life from the defense level and look up
 * the hat, gloves and shorts. applyDamage and kickChargeTime then read percentages from that gear.
 * applyDamage lowers life and, once life reaches zero, switches the player to DEAD with control
 * off, and later hits are ignored. Kick charge compares kickDeltaTime, which callers set from
 * outside, against kickChargeTime.
 */
using System.Linq;
using UnityEngine;

public class GLPlayer
{
	public enum SpecialSkillType {		
		POWER_BALL,
		RECOVERY,
		TIME_FREEZE,
		INVISIBLE,
		UNTOUCHABLE
    };
	
	/// <summary>
	/// These two statics are never assigned here, so they keep the float default of 0.
	/// </summary>
	public static float DEFAULT_DEFENSE;
	public static float DEFAULT_SKILL;

    /// <summary>
    /// Base life before the defense bonus; DEFAULT_HIT is the base damage when the attacker's hit
    /// level is at least the defender's, and DEFAULT_KICK is the base kick charge time.
    /// </summary>
    public static float DEFAULT_LIFE = 150f;
    public static float DEFAULT_HIT = 10;
    public static float DEFAULT_KICK = 5;
	
	private int playerId;
	private float life;
	private float lifeFull;
	private float lifeLast;
	private int hitLvl;
	private int speedLvl;
	private int defenseLvl;
	private int specialLvl;
	private Color colorFill;
	private Color colorOutline;
	private string name;
	


	private int healthLabelsCount;
	private int combo;
	private int startingPosition;
	private bool controlEnabled = false;
	
	
	
	private float lastComboTime;
	private int lastCombo;

	private Vector3 position;
	
	private SpecialSkillType specialSkill;
	private int specialSkillId;
	private float speedScale = 1;

    public int hatId;
    public int shortsId;
    public int glovesId;
    public int bootsId;

	public bool untouchable;
	public bool controlled = false;
	
	private int wons;
	private int looses;

	private int level;

	private int maxCombo;

	private int kicks;

	private float lastKickTime;

	private bool isKicking;

	private GLEquipment selectedHat;
	private GLEquipment selectedGloves;
	private GLEquipment selectedShorts;

	private LifeState lifeState =  LifeState.ALIVE;

	private float lastAliveInfoReceivedTime =0;

	private int difficultyLvl;

	private bool invisible=false;
	
	public enum LifeState{
		ALIVE,
		DEAD
	};
	
	public enum LifeLevel {
		LOW,
		MEDIUM,
		HIGH
	};
	
	/// <summary>
	/// Sets only id, life and levels and leaves the gear fields null; applyDamage and
	/// kickChargeTime dereference the hat and shorts, so they need one of the longer constructors.
	/// </summary>
	public GLPlayer (int playerId)
	{
		this.playerId = playerId;
		this.lifeFull = DEFAULT_LIFE;
		this.life = DEFAULT_LIFE;
		this.lifeLast = DEFAULT_LIFE;
		this.hitLvl = 0;
		this.speedLvl = 0;
		this.defenseLvl = 0;
	}

	/// <summary>
	/// Each defense level adds 5 to starting, full and last life, so defenseLvl 4 gives 150 + 20 =
	/// 170.
	/// </summary>
	public GLPlayer (int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Color fill, Color outline, int specialSkillId, int hatId, int shortsId, int glovesId, int bootsId, string name, int level, int wons, int looses)
	{
		this.playerId = playerId;
		this.lifeFull = DEFAULT_LIFE+ (5*defenseLvl);
		this.life = DEFAULT_LIFE+ (5*defenseLvl);
		this.lifeLast = DEFAULT_LIFE+ (5*defenseLvl);
		this.hitLvl = hitLvl;
		this.speedLvl = speedLvl;
		this.defenseLvl = defenseLvl;
		this.colorFill = fill;
		this.colorOutline = outline;
		this.SpecialSkillId = specialSkillId;
        this.hatId = hatId;
        this.shortsId = shortsId;
        this.glovesId = glovesId;
        this.bootsId = bootsId;
		this.name = name;
		this.level = level;
		this.wons = wons;
		this.looses = looses;
		this.specialLvl = specialLvl;
		
		selectedHat = EquipmentsManager.GetEquipmentById (hatId);
		selectedGloves = EquipmentsManager.GetEquipmentById (glovesId);
		selectedShorts = EquipmentsManager.GetEquipmentById (shortsId);
	}

	/// <summary>
	/// Same as the longer constructor, but level, wons and looses keep their default of 0.
	/// </summary>
	public GLPlayer (int playerId, int hitLvl, int defenseLvl, int speedLvl, int specialLvl, Color fill, Color outline, int specialSkillId, int hatId, int shortsId, int glovesId, int bootsId, string name)
	{
		this.playerId = playerId;
		this.lifeFull = DEFAULT_LIFE+ (5*defenseLvl);
		this.life = DEFAULT_LIFE+ (5*defenseLvl);
		this.lifeLast = DEFAULT_LIFE+ (5*defenseLvl);
		this.hitLvl = hitLvl;
		this.speedLvl = speedLvl;
		this.defenseLvl = defenseLvl;
		this.colorFill = fill;
		this.colorOutline = outline;
		this.SpecialSkillId = specialSkillId;
        this.hatId = hatId;
        this.shortsId = shortsId;
        this.glovesId = glovesId;
        this.bootsId = bootsId;
		this.name = name;
		this.specialLvl = specialLvl;
		
		selectedHat = EquipmentsManager.GetEquipmentById (hatId);
		selectedGloves = EquipmentsManager.GetEquipmentById (glovesId);
		selectedShorts = EquipmentsManager.GetEquipmentById (shortsId);
	}
	
	/// <summary>
	/// The damage is a base power from the level gap, scaled by kick and by the opponent's combo,
	/// then adjusted by this player's hat and the attacker's gloves percentages.
	/// </summary>
	public void applyDamage(int hitLvlOpp, float strength, int comboOpp, float glovesSkillImprovedAmount, bool kick){


		// A dead player takes no further damage, and lifeLast keeps the value it had before the
		// killing hit.
		if(lifeState == LifeState.DEAD){
			return;
		} 

		// Saves life from before this hit so that callers can compare it with the value after the
		// hit.
		lifeLast = life;
		
		//Calculating the amount of life lost
		float strengthKickGradient=1f;

		if (kick)	strengthKickGradient= 1.5f;

		float incomingHitPower = 0;

		
		// For hitLvlOpp 5 against defense 3 the power is (5-3)*2 + 10 = 14.
		if (hitLvlOpp>=defenseLvl) {
			incomingHitPower = (hitLvlOpp-defenseLvl)*2+DEFAULT_HIT;
		} else{
			// When defense is higher, a gap of 1 gives 8.9, and wider gaps shrink it slowly
			// through the negative exponent.
			incomingHitPower = 8.9f*Mathf.Pow((-hitLvlOpp+defenseLvl),-0.154f);
		}

		// Continuing the example, a kick gives 14 * 1.5 = 21, and comboOpp 2 then adds 21 * 2 *
		// 0.2 = 8.4, for 29.4.
		incomingHitPower= incomingHitPower* strengthKickGradient;
		incomingHitPower=incomingHitPower+(incomingHitPower*comboOpp*0.2f);


		// With a 10% hat and 20% gloves, 29.4 becomes 26.46 + 35.28 - 29.4 = 32.34, which is 29.4
		// * 1.1.
		float hitPowerAfterHat = incomingHitPower *(1- (selectedHat.skillImprovedAmount/100));
		float hitPowerAfterGloves = incomingHitPower *(1+  ((glovesSkillImprovedAmount))/100);
		
		// The hat takes its percent off the hit and the attacker's gloves add theirs.
		incomingHitPower = hitPowerAfterHat + hitPowerAfterGloves - incomingHitPower;

		life -= incomingHitPower;		
		// Life never goes below 0, which keeps LifeRatioRemaining within 0..1 for damage taken
		// here.
		life= Mathf.Max(life,0);

		if(life<=0){
			controlEnabled = false;
			lifeState = LifeState.DEAD;
		}
		
	}

	/// <summary>
	/// Each speed level removes 0.45 s and the shorts take off their percentage, so speed 2 with
	/// 10% shorts gives (5 - 0.9) * 0.9 = 3.69 s.
	/// </summary>
	public float kickChargeTime() {
		return (DEFAULT_KICK-(0.45f*speedLvl))*(1f- (selectedShorts.skillImprovedAmount/100));
	}

	/// <summary>
	/// Clamped at 1 so the fill fraction stops at full even when kickDeltaTime runs past the charge
	/// time.
	/// </summary>
	public float kickChargeRatio() {
		return Mathf.Min(kickDeltaTime / kickChargeTime(), 1);
	}

	public bool isKickCharged() {
		return kickDeltaTime >= kickChargeTime();
	}
	
	public int PlayerId{
		get { return playerId; }
	}
	
	public float Life{
		get { return life; }
		set { life = value; }
	}
	
	public float LifeFull{
		get { return lifeFull; }
		set { lifeFull = value; }
	}
	
	public float LifeLast{
		get { return lifeLast; }
		set { lifeLast = value; }
	}

	
	public int HitLvl{
		get { return hitLvl; }
		set { hitLvl = value;}
	}

	public int SpeedLvl{
		get { return speedLvl; }
		set { speedLvl = value; }
	}
	
	public int DefenseLvl{
		get { return defenseLvl; }
		set { defenseLvl = value; }
	}
	
	public Color ColorFill{
		get { return colorFill; }
		set { colorFill = value; }
	}
	
	public Color ColorOutline{
		get { return colorOutline; }
		set { colorOutline = value; }
	}
	
	public string Name{
		get { return name; }
		set { name = value; }
	}
	

	
	public int StartingPosition{
		get { return startingPosition; }
		set { startingPosition = value; }
	}
	
	public int Combo{
		get { return combo; }
		// maxCombo only ever rises, so resetting combo to 0 keeps the best combo of the match.
		set { combo = value; 		
			if(combo > maxCombo) maxCombo = combo;
		}
	}
	
	public bool ControlEnabled{
		get { return controlEnabled; }
		set { controlEnabled = value; }
	}
	
	public float LastComboTime{
		get {return lastComboTime; }
		set{ lastComboTime = value; }
	}

	public int LastCombo{
		get { return lastCombo; }
		set{ lastCombo = value; }
	}
	
	public SpecialSkillType SpecialSkill{
		get { return specialSkill; }
		set { specialSkill = value; }
	}

	public int SpecialLvl{
		get { return specialLvl; }
		set { specialLvl = value; }
	}

	public float SpeedScale{
		get { return speedScale; }
		set { speedScale = value; }
	}

	
	
	public Vector3 Position{
		get { return position; }
		set { position = value; }
	}

	public int SpecialSkillId {
		get {
			return this.specialSkillId;
		}
		set {
			specialSkillId = value;
		}
	}

	public bool Untouchable {
		get {
			return this.untouchable;
		}
		set {
			untouchable = value;
		}
	}

	public int Wons {
		get {
			return this.wons;
		}
		set {
			wons = value;
		}
	}

	public int Looses {
		get {
			return this.looses;
		}
		set {
			looses = value;
		}
	}

	public int Level {
		get {
			return this.level;
		}
		set {
			level = value;
		}
	}

	/// <summary>
	/// Fraction of full life left, so 85 of 170 gives 0.5; GLRewardCalculator's tiers use this kind
	/// of fraction.
	/// </summary>
	public float LifeRatioRemaining {
		get {
			return life/lifeFull;
		}
	}

	public float LastKickTime {
		get {
			return this.lastKickTime;
		}
		set {
			lastKickTime = value;
		}
	}

	public int MaxCombo {
		get {
			return this.maxCombo;
		}
	}

	public int Kicks {
		get {
			return this.kicks;
		}
		set {
			kicks = value;
		}
	}

	public GLEquipment SelectedHat {
		get {
			return this.selectedHat;
		}
	}

	public bool IsKicking {
		get {
			return this.isKicking;
		}
		set {
			isKicking = value;
		}
	}
	
	public GLEquipment SelectedGloves {
		get {
			return this.selectedGloves;
		}
	}
	
	public GLEquipment SelectedShorts {
		get {
			return this.selectedShorts;
		}
	}

	public float LastAliveInfoReceivedTime {
		get {
			return this.lastAliveInfoReceivedTime;
		}
		set {
			lastAliveInfoReceivedTime = value;
		}
	}

	public int DifficultyLvl {
		get {
			return this.difficultyLvl;
		}
		set {
			difficultyLvl = value;
		}
	}

	public bool Invisible {
		get {
			return this.invisible;
		}
		set {
			invisible = value;
		}
	}

	/// <summary>
	/// Time spent charging the current kick, set by the caller; the kick charge methods above
	/// compare it to kickChargeTime.
	/// </summary>
	public float kickDeltaTime;
}

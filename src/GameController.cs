using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base GameController component for the game.
/// </summary>
public class GameController : Photon.MonoBehaviour
{
	
	
	protected string levelName;
	public static bool DEBUGGING = false;
	// Store GameController instance.  
	protected static GameController instance;
	public enum GameState
	{
		WAITING,
		READY,
		PLAYING,
		FINISHED,
		DISCONNECTED,
		PAUSED
	}
	// Store starting match time.
	protected float startTime;
	// Store playing start time.
	protected float playingStartTime;
	// Store player's game object reference. Useful when scene needs to host a player's game object reference (Single player Scene).
	protected GameObject playerGameObject;
	// Store opponent's game object reference. Useful when scene needs to host the opponent's game object reference (Single player Scene).
	protected GameObject opponentGameObject;
	// Store player's data.
	protected GLPlayer player;
	// Store opponent's data.
	protected GLPlayer opponent;
	// Store a match's report data. 
	protected GameReport report;
	// Store a tournament reference.
	protected GLTournament tournament;
	// Store a match's progress. Parcial result used by a TournamentRoom Scene to know progress during tournament.
	protected MultiplayerTournamentProgress progress;
	// Store a tournament's overall progress.
	protected MultiplayerTournamentProgress overallProgress;
	// Stores the Player GameObjecs, indexed by player Id.
	protected Dictionary<int, GameObject> playersGameObjects;
	// Stores the Opponent GameObjecs, indexed by player id.
	protected Dictionary<int, GameObject> opponentsGameObjects;
	// Stores the game's player data, indexed by playerId.
	protected Dictionary<int, GLPlayer> players;
	// Stores the game's player data, indexed by playerId. Stores only players that are alive.
	protected Dictionary<int, GLPlayer> alivePlayers;
	// Stores the game's opponent data, indexed by playerId.
  	protected Dictionary<int, GLPlayer> opponents;
	// Stores the game's special skill.
	protected GLSpecialSkill specialSkill;
	// When a network instantiation is initiated, stores who started it.
	protected int ongoingInstantiationPlayerId;
	// Stores the number of finishers so far. 
	protected int finishedCount;
	// Used to define the boundaries width when the game is instantiated.
	protected float boundariesWidth;
	// Used to define the boundaries height when the game is instantiated.
	protected float boundariesHeight;
	// Kick skill left image.
	private Texture2D kickLeftTexture;
	// Kick skill right image.
	private Texture2D kickRightTexture;
	// Special skill image.
	private Texture2D specialTexture;
	// Kick skill left detection rectangle.
	private Rect kickLeftRect;
	// Kick skill right detection rectangle.
	private Rect kickRightRect;
	// Special skill detection rectangle.
	private Rect specialLeftRect;
	// Kick skill left image GUI position.
	private Vector2 kickLeftPos;
	// Kick skill right image GUI position.
	private Vector2 kickRightPos;
	// Special skill image GUI position.
	private Vector2 specialLeftPos;
	// Kick skill left center point. Not in use.
	private Vector2 kickLeftCenter;
	// Kick skill right center point. Not in use.
	private Vector2 kickRightCenter;
	// Special skill center point. Not in use.
	private Vector2 specialLeftCenter;
	// OnGUI Skin reference using GUI/SFSkin template.
	private GUISkin skin;
	// Use for player's left label on top right position. 
	public GUIStyle labelLeftStyle;
	// Use for opponent's left lable on top left position.
	public GUIStyle labelRightStyle;
	// Use for skill kick left button. Not in use.
	public GUIStyle kickLeftStyle;
	// Use for skill kick right button. Not in use.
	public GUIStyle kickRightStyle;
	// Use for special skill button. Not in use.
	public GUIStyle specialLeftStyle;
	// Use for frame label.
	public GUIStyle frameLabelStyle;
	public Texture2D i_attack, i_defense, i_special, i_kick, i_wins, i_looses, i_coins, i_level, i_xp, i_pause;
	// Aspect Ratio constant.
	protected float ratio;
	// Green textures for life, not in use anymore. Recommended integrated widget component.
	private Texture2D lifeGreenTexture;
	// Yellow textures for life, not in use anymore. Recommended integrated widget component.
	private Texture2D lifeYellowTexture;
	// Red textures for life.
	private Texture2D lifeRedTexture;
	// Button textures.
	private Texture2D buttonTexture;
	// Rectangle texture used as overlay, mainly for defense indicator effect.
	private Texture2D rectTexture;
	// Ready window indicator reference. BaseWindow type.
	protected BaseWindow readyWindow;
	// Won window indicator reference. BaseWindow type.
	protected BaseWindow wonWindow;
	// Lost window indicator reference. BaseWindow type.
	protected BaseWindow lostWindow;
	// Finish window indicator reference. BaseWindow type.
	protected BaseWindow finishWindow;
	// Disconnected window indicator reference. BaseWindow type.
	protected BaseWindow diconnectedWindow;
	// Stores the list of textures used for time meter component.
	private List<Texture2D> progressBarTextures = new List<Texture2D>();
	// Current state of the game. If the game is playing, ready, finished, disconnected or paused. Enum state type. 
	protected GameState state;
	// Incomming hit sounds list.
	public List<AudioClip> incommingHitSounds;
	// Defense hit sounds list.
	public List<AudioClip> defenseHitSounds;
	// Kick hit sounds list.
	public List<AudioClip> kickHitSounds;
    // Harmless hit sounds list. Not in use.
    public List<AudioClip> missHitSounds;
	// Pain sounds list. Conditioned to be played when player hit.
	public List<AudioClip> painSounds;
	// Music background tracks list.
	public List<AudioClip> music;
	// Defense particle effects list.
	public List<GameObject> defenseHitEffects;
	// Incomming particle effects list.
	public List<GameObject> incommingHitEffects;
	// Kick particle effects list.
	public List<GameObject> kickHitEffects;
	// Invisibility particle effect reference.
	public GameObject invisibilityEffect;
	protected int reward;
	protected int xpPoints;
	// Stores the summed damage of all opponents.
	protected float damage;
	// True if active game rules are in currently active.
	protected bool globalRulesActive;
	// True if specials are disabled.
	protected bool specialsDisabled;
	// True if kicks are not available for players.
	protected bool kicksDisabled;
	// True if power ups are disabled.
	protected bool powerUpsDisabled;
	// True if players game objects are loaded. Happened in GameScene
	protected bool playersLoaded;
	// Tells the game duration since started.
	protected float playingDelta = -3.0f;
    /// <summary>
    /// This starts at 10 so that animT in OnGUI is already 0 and no red flash shows before the
    /// first hit.
    /// </summary>
    protected float incommingDelta = 10f;
    // SFX spawn processing controller reference.
    private AudioSource audioSource;
	// Sounds controller.
    protected SoundsScript soundScript;
    // Not in use anymore.
    private float lastClickL;
	// Not in use anymore.
  	private float lastClickR;
	// Click count of the last mouse down event.
  	private int clickCount;
	// Last Defense hit sound played in seconds.
  	private float lastDefenseHitSoundPlayed;
  	
	
	public GameController()
	{
	}
	
	#region Monobehaviour Methods
	public virtual void Awake()
	{
	}
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start ()
	{
        // This needs objects named "Main Camera" and "SoundsGameplay" in the scene. Find returns
        // null when one is missing, and GetComponent would then throw.
        audioSource = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        soundScript = GameObject.Find("SoundsGameplay").GetComponent<SoundsScript>();
        // The static Instance is set here, not in Awake, so it stays unset until Start has run.
        instance = this;
		startTime = Time.time;		
		skin = Resources.Load("SFSkinGameplay", typeof(GUISkin)) as GUISkin;
		ratio = ScreenHelper.GetScreenRatio();
		// ScaleScreen runs only below 480 pixels of height. ratio has already been read above,
		// before any scaling.
		if(Screen.height<480) {
			ScreenHelper.ScaleScreen();
		}
		
		// Example: with ratio 1 the label size is round(16*1*0.8) = 13 and the buttons get
		// round(20*0.8) = 16.
		float fontScale = 0.8f;
		skin.label.fontSize = Mathf.RoundToInt(16*ratio*fontScale);
		skin.button.fontSize = Mathf.RoundToInt(20*ratio*fontScale);
		skin.window.fontSize = Mathf.RoundToInt(20*ratio*fontScale);
		
		labelLeftStyle.fontSize = Mathf.RoundToInt(16*ratio*fontScale);
		labelRightStyle.fontSize = Mathf.RoundToInt(16*ratio*fontScale);
		frameLabelStyle.fontSize = Mathf.RoundToInt(16*ratio*fontScale);
		labelLeftStyle.padding.left = Mathf.RoundToInt(30*ratio);
		labelRightStyle.padding.right = Mathf.RoundToInt(30*ratio);
		
		kickLeftTexture = Resources.Load("kick_l2", typeof(Texture2D)) as Texture2D;
		kickRightTexture = Resources.Load("kick_r2", typeof(Texture2D)) as Texture2D;
		specialTexture = Resources.Load("special2", typeof(Texture2D)) as Texture2D;
		
		// Every GUI position and size is multiplied by ratio so the layout scales with the screen.
		// The kick buttons are centred vertically, and the left ones sit 24 scaled pixels off the
		// left edge.
		kickLeftPos = new Vector2(-24*ratio,Screen.height/2-(100)*ratio);
		kickRightPos = new Vector2(Screen.width-100*ratio,Screen.height/2 - 100*ratio);
		specialLeftPos = new Vector2(-24*ratio,Screen.height - 100*ratio);
		kickLeftRect = new Rect(kickLeftPos.x,kickLeftPos.y,124*ratio,200*ratio);
		kickRightRect = new Rect(kickRightPos.x,kickRightPos.y,124*ratio,200*ratio);
		// Unlike the kick rects, this one sits at y 0, not at specialLeftPos.y, so its touch area
		// differs from where the special button is drawn.
		specialLeftRect = new Rect(specialLeftPos.x,0,124*ratio,100*ratio);
		kickLeftCenter = new Vector2(0, Screen.height/2);
		kickRightCenter = new Vector2(Screen.width,Screen.height/2);
		specialLeftCenter = new Vector2(0, Screen.height);
		
		buttonTexture = Resources.Load("head", typeof(Texture2D)) as Texture2D;
		rectTexture = Resources.Load("rect", typeof(Texture2D)) as Texture2D;
		lifeRedTexture = Resources.Load("life_r", typeof(Texture2D)) as Texture2D;
		lifeGreenTexture = Resources.Load("life_g", typeof(Texture2D)) as Texture2D;
		lifeYellowTexture = Resources.Load("life_y", typeof(Texture2D)) as Texture2D;
		
		i_attack = (Texture2D)Resources.Load("Icons/i_attack", typeof(Texture2D));
		i_defense = (Texture2D)Resources.Load("Icons/i_defense", typeof(Texture2D));
		i_special = (Texture2D)Resources.Load("Icons/i_special", typeof(Texture2D));
		i_kick = (Texture2D)Resources.Load("Icons/i_kick", typeof(Texture2D));
		i_wins = (Texture2D)Resources.Load("Icons/i_wins", typeof(Texture2D));
		i_looses = (Texture2D)Resources.Load("Icons/i_looses", typeof(Texture2D));
		i_coins = (Texture2D)Resources.Load("Icons/i_coins", typeof(Texture2D));
		i_level = (Texture2D)Resources.Load("Icons/i_levels", typeof(Texture2D));
		i_xp = (Texture2D)Resources.Load("Icons/i_xp", typeof(Texture2D));
		i_pause = (Texture2D)Resources.Load("Icons/i_pause", typeof(Texture2D));
		
		defenseHitSounds.Add( Resources.Load("cloth_1", typeof(AudioClip)) as AudioClip);
		defenseHitSounds.Add( Resources.Load("cloth_4", typeof(AudioClip)) as AudioClip);
		
		kickHitSounds.Add( Resources.Load("kick_light", typeof(AudioClip)) as AudioClip);
		kickHitSounds.Add( Resources.Load("kick_medium", typeof(AudioClip)) as AudioClip);
		
		incommingHitSounds.Add( Resources.Load("punch_medium", typeof(AudioClip)) as AudioClip);
		incommingHitSounds.Add( Resources.Load("punch_light", typeof(AudioClip)) as AudioClip);
		incommingHitSounds.Add( Resources.Load("punch_heavy", typeof(AudioClip)) as AudioClip);

		painSounds.Add( Resources.Load("short_pain_1", typeof(AudioClip)) as AudioClip);
		painSounds.Add( Resources.Load("short_pain_4", typeof(AudioClip)) as AudioClip);
		painSounds.Add( Resources.Load("short_pain_5", typeof(AudioClip)) as AudioClip);
		painSounds.Add( Resources.Load("short_pain_6", typeof(AudioClip)) as AudioClip);
		
		defenseHitEffects.Add(Resources.Load("DefenseHit2", typeof(GameObject)) as GameObject);
		incommingHitEffects.Add(Resources.Load("IncommingHit2", typeof(GameObject)) as GameObject);
		kickHitEffects.Add(Resources.Load("KickHit1", typeof(GameObject)) as GameObject);
		invisibilityEffect = Resources.Load("Invisibility", typeof(GameObject)) as GameObject;
		
		// Loads eleven frames, suffixed 0 through 10. OnGUI indexes them as floor(ratio*10) capped
		// at 10, so a full charge maps to the last frame.
		for(int i=0; i<=10; i++) {
			progressBarTextures.Add(Resources.Load("gui/circleprogressbar_big_"+i, typeof(Texture2D)) as Texture2D);
		}
		
		alivePlayers = new Dictionary<int, GLPlayer>();
		opponents = new Dictionary<int, GLPlayer>();
		// Start reads players and player without null checks, so both must be assigned through the
		// Players and Player setters before Start runs. Every id goes into alivePlayers. Every id
		// except the local player's also goes into opponents.
		foreach(KeyValuePair<int, GLPlayer> keypair in players) {
			alivePlayers.Add(keypair.Key, keypair.Value);
			if(keypair.Key!=player.PlayerId) {
				opponents.Add(keypair.Key, keypair.Value);
				// After the loop this holds the last other player in iteration order.
				opponent = keypair.Value;
			}
		}
		
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update ()
 	{
		if(state!=GameState.FINISHED && state!=GameState.DISCONNECTED) {
			playingDelta = playingDelta+(Time.deltaTime);
		}
		// Uses the three seconds measured from Start. The check repeats on every frame in which
		// both conditions hold.
		if(Time.time-startTime>3 && state==GameState.PLAYING) {
			GameStarted();
		}
		foreach(GLPlayer p in players.Values) {
			
			p.kickDeltaTime += Time.deltaTime;
			// A kick flag is cleared once more than one second has passed since kickDeltaTime was
			// last reset. kickDeltaTime is never reset here.
			if(p.kickDeltaTime>1) {
				p.IsKicking = false;
			}
		}
        incommingDelta += Time.deltaTime;
		
	}
	
	/// <summary>
	/// Called when a match is started.
	/// </summary>
	public virtual void GameStarted() 
	{
		state = GameState.PLAYING;
		foreach(GLPlayer p in players.Values) {
			p.ControlEnabled = true;
		}
		// Update calls this again on every frame of play, so the start time is taken on the first
		// call only.
		if (playingStartTime == 0) {
			playingStartTime = Time.time;
		}
	}
	
	/// <summary>
	/// OnGUI. 
	/// </summary>
	public virtual void OnGUI ()
	{
		// This local ratio is re-read every GUI pass and shadows the field set in Start.
		float ratio = ScreenHelper.GetScreenRatio();
		
		GUI.skin = skin;
		
		// clickCount is only updated on MouseDown events. OnGUI runs several times per frame with
		// different event types.
		if(Event.current.type==EventType.MouseDown) {
			clickCount = Event.current.clickCount;
		}
		Vector2 mousePos = Event.current.mousePosition;
		Event e = Event.current;
		GUIStyle style = new GUIStyle();
		
		
		// WIDGETS
		if(!kicksDisabled && state==GameState.PLAYING) {
			// Every drawing step sets GUI.color first and resets it to opaque white afterwards.
			// Otherwise the tint would leak into the next controls.
			GUI.color = new Color(0,0,0,0.5f);
			GUI.DrawTexture(new Rect(-10*ratio, kickLeftPos.y+40*ratio, 120*ratio, 120*ratio), buttonTexture);
			GUI.DrawTexture(new Rect(kickRightPos.x-10*ratio, kickRightPos.y+40*ratio, 120*ratio, 120*ratio), buttonTexture);
			
			GUI.color = new Color(0.93f,1,0,1);
			// Index example: a charge ratio of 0.37 gives floor(3.7) = 3. A ratio of 1.0 or more
			// clamps to 10, which keeps the index inside the eleven-frame list.
			GUI.DrawTexture(new Rect(0, kickLeftPos.y+50*ratio, 100*ratio, 100*ratio), progressBarTextures[Mathf.Min(Mathf.FloorToInt(Player.kickChargeRatio()*10),10)]);
			GUI.DrawTexture(new Rect(kickRightPos.x, kickRightPos.y+50*ratio, 100*ratio, 100*ratio), progressBarTextures[Mathf.Min(Mathf.FloorToInt(Player.kickChargeRatio()*10),10)]);
			
			// The kick icon is drawn half transparent until the kick is charged.
			if(!player.isKickCharged()) {
				GUI.color = new Color(0.93f,1,0,0.5f);
			} else {
				GUI.color = new Color(0.93f,1,0,1);
			}
			
			GUI.DrawTexture(new Rect(0, kickLeftPos.y+50*ratio, 100*ratio, 100*ratio), kickLeftTexture);
			GUI.DrawTexture(new Rect(kickRightPos.x, kickRightPos.y+50*ratio, 100*ratio, 100*ratio), kickRightTexture);
			GUI.color = new Color(1,1,1,1);
			
			
			// Touch index 0 triggers the kick only while the player is not controlled. Touch index
			// 1 triggers it regardless, so a second finger can kick while the first one steers.
			if((TouchHelper.IsTouchInsideArea(kickLeftRect,0) && !player.controlled) || TouchHelper.IsTouchInsideArea(kickLeftRect,1)) {
				MakeKickCounterClockwise();
			}
			if((TouchHelper.IsTouchInsideArea(kickRightRect,0) && !player.controlled) || TouchHelper.IsTouchInsideArea(kickRightRect,1)) {
				MakeKickClockwise();
			}
		}
		if(!specialsDisabled && state==GameState.PLAYING) {
			GUI.color = new Color(0,0,0,0.5f);
			GUI.DrawTexture(new Rect(-10*ratio, specialLeftPos.y-10*ratio, 120*ratio, 120*ratio), buttonTexture);
			GUI.color = new Color(0.47f,1,0,1);
			if(specialSkill!=null) {
				GUI.DrawTexture(new Rect(0, specialLeftPos.y, 100*ratio, 100*ratio), progressBarTextures[Mathf.Min(Mathf.FloorToInt(specialSkill.ReloadRatio()*10),10)]);
			}
			// A missing special skill draws the icon at full opacity, as if it were enabled.
			if(specialSkill!=null && !specialSkill.Enabled) {
				GUI.color = new Color(0.47f,1,0,0.5f);
			} else {
				GUI.color = new Color(0.47f,1,0,1);
			}
			GUI.DrawTexture(new Rect(0, specialLeftPos.y, 100*ratio, 100*ratio), specialTexture);
			GUI.color = new Color(1,1,1,1);
			
			
			if(specialSkill!=null && !specialSkill.Enabled) {
				GUI.color = new Color(0.47f,1,0,0.5f);
			} else {
				GUI.color = new Color(0.47f,1,0,1);
			}
			
			
			
			GUI.color = new Color(1,1,1,1);
			
			
			// Uses the same touch rule as the kick buttons: touch 0 counts only when the player is
			// not controlled, and touch 1 always counts.
			if((TouchHelper.IsTouchInsideArea(specialLeftRect,0) && !player.controlled) || TouchHelper.IsTouchInsideArea(specialLeftRect,1)) {
				FireSpecialSkill();
			}
		}
		
		// LABELS
		
		
		GUI.Label(new Rect(-24*ratio, -5*ratio, 134*ratio, 150*ratio),string.Empty,labelLeftStyle);
		GUI.Label(new Rect(Screen.width-110*ratio, -5*ratio, 134*ratio, 150*ratio),string.Empty,labelRightStyle);
		GUI.Label(new Rect(0000*ratio, 10*ratio, 100*ratio, 48*ratio),player.Name);			
		GUI.Label(new Rect(Screen.width-100*ratio, 10*ratio, 100*ratio, 48*ratio),opponent.Name);
		
		// Each life bar is drawn in two passes: a faint full-width background, then an opaque bar
		// of width 100*(1-Life/LifeFull) scaled by ratio.
		GUI.color = new Color(1,1,1,0.25f);
		GUI.DrawTexture(new Rect(0, 65*ratio, 100*ratio, 10*ratio), lifeRedTexture);
		GUI.color = new Color(1,1,1,1);
		GUI.DrawTexture(new Rect(0, 65*ratio, 100*(1-player.Life/player.LifeFull)*ratio, 10*ratio), lifeRedTexture);
		GUI.color = new Color(1,1,1,1);
		
		GUI.color = new Color(1,1,1,0.25f);
		GUI.DrawTexture(new Rect(Screen.width-100*ratio, 65*ratio, 100*ratio, 10*ratio), lifeRedTexture);
		GUI.color = new Color(1,1,1,1);
		GUI.DrawTexture(new Rect(Screen.width-100*ratio, 65*ratio, 100*(1-opponent.Life/opponent.LifeFull)*ratio, 10*ratio), lifeRedTexture);
		GUI.color = new Color(1,1,1,1);
		
		
		// Each window is drawn only while it is both assigned and showing. All of them may be null
		// in scenes that do not set them.
		if(readyWindow!=null && readyWindow.Showing) {
			readyWindow.drawOnGUI();
		}
		if(wonWindow!=null && wonWindow.Showing) {
			wonWindow.drawOnGUI();
		}
		if(lostWindow!=null && lostWindow.Showing) {
			lostWindow.drawOnGUI();
		}
		if(finishWindow!=null && finishWindow.Showing) {
			finishWindow.drawOnGUI();
		}
		if(diconnectedWindow!=null && diconnectedWindow.Showing) {
			diconnectedWindow.drawOnGUI();
		}
		
		
		// The combo label appears only from two consecutive hits upward.
		if(player.Combo>1) {
			GUI.Label(new Rect(0*ratio, 85*ratio, 100*ratio, 48*ratio),"Combo:  "+player.Combo);
		}
		
		float animationDuration = 0.5f;
        // The red flash fades from alpha 0.5 down to 0 over half a second after a hit. With
        // incommingDelta 0 the alpha is 0.5, at 0.25 it is 0.25, and at 0.5 or more it is 0.
        // IncommingHit resets the delta for the local player only.
        float animT = (Mathf.Max(animationDuration - incommingDelta, 0f) / animationDuration) * 0.5f;
		
        GUI.color = new Color(1, 0, 0, animT);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), rectTexture);
		GUI.color = new Color(1,1,1,1);
		
	}
	#endregion
	
	#region GameController Methods
	public virtual void GameFinished(int playerId)
	{
	}
	
	/// <summary>
	/// Closes the game.
	/// </summary>
	public virtual void CloseGame()
	{
	}
	
	/// <summary>
	/// Updates the player life.
	/// </summary>
	/// <param name='playerId'>
	/// Player identifier.
	/// </param>
	/// <param name='lifeOpp'>
	/// Life opponent. Not in use anymore.
	/// </param>
	public virtual void UpdatePlayerLife(int playerId, float lifeOpp)
	{
		
		GLPlayer p = null;
		GameObject go = null;
		playersGameObjects.TryGetValue(playerId, out go);
		players.TryGetValue(playerId, out p);
		
		// damage is recomputed from scratch on every call. It is the sum of (1 -
		// LifeRatioRemaining) over all players except playerId. For example, two opponents at 0.75
		// and 0.5 remaining give 0.25 + 0.5 = 0.75.
		damage = 0;		
		foreach(GLPlayer op in players.Values) {
			if(op.PlayerId != playerId) {
				damage += 1-op.LifeRatioRemaining;
			}
			 
		}
		
		// This sends the fraction of life already lost, so 0 means full life.
		go.SendMessage("LifeChanged",1-(p.Life/p.LifeFull));
		
	}
	
	/// <summary>
	/// Updates the player combo.
	/// </summary>
	/// <param name='playerId'>
	/// Player identifier.
	/// </param>
	/// <param name='combo'>
	/// Combo. Not in use anymore.
	/// </param>
	public virtual void UpdatePlayerCombo(int playerId, int combo)
	{
	}
	
	/// <summary>
	/// Called when a hit is defended.
	/// </summary>
	public virtual void DefenseHit(Vector2 position) {
		// Defense sounds and effects are throttled to one per 0.02 seconds, so hits arriving in
		// the same instant produce a single sound and effect.
		if(Time.time-lastDefenseHitSoundPlayed>0.02){
            soundScript.PlayDefenseHitSound();
			lastDefenseHitSoundPlayed = Time.time;
			
			int defenseHitEffectIndex = Random.Range(0,defenseHitEffects.Count);
			GameObject go = CFX_SpawnSystem.GetNextObject(defenseHitEffects[defenseHitEffectIndex], true);
			// Effects are placed at z 9, and the invisibility effect at z -5, which sets their
			// depth relative to other scene objects.
			go.transform.position = new Vector3(position.x,position.y,9);
		}
	}
	
	/// <summary>
	/// Called when a player has hit successfuly and occurs the impact.
	/// </summary>
	/// <param name='playerId'>
	/// Player identifier.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	/// <param name='kick'>
	/// If the hit is a kick or a punch.
	/// </param>
	public virtual void IncommingHit(int playerId, Vector2 position, bool kick)
	{
		
		if(kick) {
			soundScript.PlayKickHitSound();
			// Only the first effect in each list is used. The lists need at least one entry, and
			// Start adds one to each.
			GameObject go = CFX_SpawnSystem.GetNextObject(kickHitEffects[0], true);
			go.transform.position = new Vector3(position.x,position.y,9);
		} else {
			soundScript.PlayIncommingHitSound();
			GameObject go = CFX_SpawnSystem.GetNextObject(incommingHitEffects[0], true);
			go.transform.position = new Vector3(position.x,position.y,9);
		}
		
		
		// With integer bounds Random.Range returns 0, 1 or 2, so this comparison is always true
		// and a pain sound plays on every hit.
		if(UnityEngine.Random.Range(0,3) < 3) {
			soundScript.PlayPainSound();
		}
		// Screen flash and vibration happen only when the local player is the one hit. An outgoing
		// hit vibrates with 200 instead of 500.
		if(playerId == player.PlayerId) {
			incommingDelta = 0;
			MultiplatformVibrationManager.Vibrate(500);
		}
		Debug.Log("INCOMMING");
	}
	
	/// <summary>
	/// Called when a player has hit another player successfuly and occurs the impact.
	/// </summary>
	/// <param name='playerId'>
	/// Player identifier.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	/// <param name='kick'>
	/// If the hit is a kick or a punch.
	/// </param>
	public virtual void OutgoingHit(int playerId, Vector2 position, bool kick)
	{
		Debug.Log("OUTGOING");
		
		// Kicks are counted only for the local player's own successful kicks.
		if(playerId == player.PlayerId && kick) {
			player.Kicks++;
		}
		
		if(playerId == player.PlayerId) {
			MultiplatformVibrationManager.Vibrate(200);
		}
	}

	/// <summary>
	/// Ready this instance.
	/// </summary>
	public virtual void Ready ()
	{
	}
	
	/// <summary>
	/// Makes the kick clockwise.
	/// </summary>
	public virtual void MakeKickClockwise() 
	{
	}
	/// <summary>
	/// Makes the kick counter clockwise.
	/// </summary>
	public virtual void MakeKickCounterClockwise() 
	{
	}
	
	/// <summary>
	/// Fires the special skill.
	/// </summary>
	public virtual void FireSpecialSkill()
	{
	}
	
	
	#endregion
	
	#region Properties	
	/// <summary>
	/// Instance getter.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static GameController Instance
	{
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// Player game object getter/setter.
	/// </summary>
	/// <value>
	/// The player game object.
	/// </value>
	public GameObject PlayerGameObject
	{
		get {
			return playerGameObject;
		}
		set {
			playerGameObject = value;
		}
	}
	
	/// <summary>
	/// Player getter/setter.
	/// </summary>
	/// <value>
	/// The player.
	/// </value>
	public GLPlayer Player {
		get {
			return player;
		}
		set {
			player = value;
		}
	}
	
	/// <summary>
	/// Report getter/setter.
	/// </summary>
	/// <value>
	/// The report.
	/// </value>
	public GameReport Report {
		get {
			return report;
		}
		set {
			report = value;
		}
	}
	
	/// <summary>
	/// Players game object dictionary getter/setter.
	/// </summary>
	/// <value>
	/// The players game objects.
	/// </value>
	public Dictionary<int, GameObject> PlayersGameObjects {
		get {
			return playersGameObjects;
		}
		set {
			playersGameObjects = value;
		}
	}
	
	/// <summary>
	/// Players dictionary getter/setter.
	/// </summary>
	/// <value>
	/// The players.
	/// </value>
	public Dictionary<int, GLPlayer> Players {
		get {
			return players;
		}
		set {
			players = value;			
		}
	}
	
	/// <summary>
	/// Special skill getter/setter.
	/// </summary>
	/// <value>
	/// The special skill.
	/// </value>
	public GLSpecialSkill SpecialSkill {
		get {
			return specialSkill;
		}
		set {
			specialSkill = value;
		}
	}
	
	/// <summary>
	/// Boundaries width getter/setter.
	/// </summary>
	/// <value>
	/// The boundaries width.
	/// </value>
	public float BoundariesWidth {
		get {
			return boundariesWidth;
		}
		set {
			boundariesWidth = value;
		}
	}
	
	/// <summary>
	/// Boundaries height getter/setter.
	/// </summary>
	/// <value>
	/// The boundaries height.
	/// </value>
	public float BoundariesHeight {
		get {
			return boundariesHeight;
		}
		set {
			boundariesHeight = value;
		}
	}
	
	
	#endregion
	
	/// <summary>
	/// Ons the photon serialize view.
	/// </summary>
	/// <param name='stream'>
	/// Stream.
	/// </param>
	/// <param name='info'>
	/// Info.
	/// </param>
	public void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info)
	{	
		
	}
	
	
	/// <summary>
	/// Determines whether this instance is game server.
	/// </summary>
	/// <returns>
	/// Always true.
	/// </returns>
	public virtual bool IsGameServer()
	{
   		return true;
	}
	
	/// <summary>
	/// Determines whether instance is the player of client.
	/// </summary>
	/// <returns>
	/// bool true or false.
	/// </returns>
	public virtual bool IsPlayerOfClient(GLPlayer p)
	{
		// Compares ids only, so it works on any GLPlayer instance that carries the same id.
		return Player.PlayerId == p.PlayerId;
	}
	
	/// <summary>
	/// Gets the ongoing instantiation player identifier.
	/// </summary>
	/// <value>
	/// The ongoing instantiation player identifier.
	/// </value>
	public int OngoingInstantiationPlayerId
	{
    	get { return ongoingInstantiationPlayerId; }
	}
	
	#region GLPlayer Specialskills Methods
	/// <summary>
	/// Slows the speed opponents.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public void SlowSpeedOpponents(GLPlayer player) {
		
		Debug.Log("special slow spoeed");
		
	    // Goes through the static Instance rather than this object, and sends SlowSpeed to every
	    // player object except the caster's.
	    foreach(KeyValuePair<int, GameObject> keypair in Instance.PlayersGameObjects) {
			if(keypair.Key!=player.PlayerId) {
				keypair.Value.SendMessage("SlowSpeed");
			}
		}
		
	}
	
	/// <summary>
	/// Normals the speed opponents.
	/// </summary>
	public void NormalSpeedOpponents() 
	{
		// Restores speed on all players, including the caster's.
		foreach(GameObject go in Instance.PlayersGameObjects.Values) {
			go.SendMessage("NormalSpeed");
		}
	}
	
	/// <summary>
	/// Sets the invisible.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void SetInvisible(GLPlayer player) 
	{
		GameObject go = null;
  		// The player's id must be present in playersGameObjects. TryGetValue leaves go null when
  		// it is not.
  		playersGameObjects.TryGetValue(player.PlayerId, out go);	
		go.SendMessage("SetInvisible");	
		GameObject effect = CFX_SpawnSystem.GetNextObject(invisibilityEffect, true);
		effect.transform.position = new Vector3(player.Position.x,player.Position.y,-5);
	}
	
	/// <summary>
	/// Unsets the invisible.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void UnsetInvisible(GLPlayer player) 
	{
		GameObject go = null;
  		playersGameObjects.TryGetValue(player.PlayerId, out go);	
		go.SendMessage("UnsetInvisible");
	}
	
	/// <summary>
	/// Sets the untouchable.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void SetUntouchable(GLPlayer player) 
	{
		GameObject go = null;
  		playersGameObjects.TryGetValue(player.PlayerId, out go);	
		go.SendMessage("SetUntouchable");
		// The flag is set after the message is sent, so a receiver that reads untouchable while
		// handling SetUntouchable still sees the old value.
		player.untouchable=true;
	}
	
	/// <summary>
	/// Unsets the untouchable.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void UnsetUntouchable(GLPlayer player) 
	{
		GameObject go = null;
  		playersGameObjects.TryGetValue(player.PlayerId, out go);	
		go.SendMessage("UnsetUntouchable");
		player.untouchable=false;
	}
	
	/// <summary>
	/// Sets the heavy.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	/// <param name='others'>
	/// Others.
	/// </param>
	public virtual void SetHeavy(GLPlayer player, bool others) 
	{
	}
	
	/// <summary>
	/// Unsets the heavy.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void UnsetHeavy(GLPlayer player) 
	{
	}
	
	/// <summary>
	/// Sets the flexible.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	/// <param name='others'>
	/// Others.
	/// </param>
	public virtual void SetFlexible(GLPlayer player, bool others) 
	{
	}
	
	/// <summary>
	/// Unsets the flexible.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void UnsetFlexible(GLPlayer player) 
	{
	}
	
	/// <summary>
	/// Sets the big.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	/// <param name='others'>
	/// Others.
	/// </param>
	public virtual void SetBig(GLPlayer player, bool others) 
	{
	}
	
	/// <summary>
	/// Unsets the big.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void UnsetBig(GLPlayer player) 
	{
	}
	
	/// <summary>
	/// Sets the small.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	/// <param name='others'>
	/// Others.
	/// </param>
	public virtual void SetSmall(GLPlayer player, bool others) 
	{
	}
	
	/// <summary>
	/// Unsets the small.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void UnsetSmall(GLPlayer player) 
	{
	}
	
	/// <summary>
	/// Sets the switched control.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	/// <param name='others'>
	/// Others.
	/// </param>
	public virtual void SetSwitchedControl(GLPlayer player, bool others) 
	{
	}
	
	/// <summary>
	/// Unsets the switched control.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void UnsetSwitchedControl(GLPlayer player) 
	{
	}
	
	/// <summary>
	/// Recovers the life.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void RecoverLife(GLPlayer player) 
	{
	}
	
	/// <summary>
	/// Fires the power ball.
	/// </summary>
	/// <returns>
	/// The power ball.
	/// </returns>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual GameObject FirePowerBall(GLPlayer player) 
	{
		return null;
	}
	
	/// <summary>
	/// Destroys the power ball.
	/// </summary>
	/// <param name='powerBall'>
	/// Power ball.
	/// </param>
	public virtual void DestroyPowerBall(GameObject powerBall) {
	}
	
	/// <summary>
	/// Recharge the specified player.
	/// </summary>
	/// <param name='player'>
	/// Player.
	/// </param>
	public virtual void Recharge(GLPlayer player) 
	{
	}
	#endregion
	
	#region Properties
	/// <summary>
	/// Starts the time.
	/// </summary>
	/// <value>
	/// The start time.
	/// </value>
	public float StartTime {
		get {
			return startTime;
		}
	}
	
	/// <summary>
	/// Gets the game starting time.
	/// </summary>
	/// <value>
	/// The playing start time.
	/// </value>
	public float PlayingStartTime {
		get {
			return playingStartTime;
		}
	}
	
	/// <summary>
	/// Gets or sets the reward.
	/// </summary>
	/// <value>
	/// The reward.
	/// </value>
	public int Reward {
		get {
			return reward;
		}
		set {
			reward = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the xp points.
	/// </summary>
	/// <value>
	/// The xp points.
	/// </value>
	public int XpPoints {
		get {
			return xpPoints;
		}
		set {
			xpPoints = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the damage.
	/// </summary>
	/// <value>
	/// The damage.
	/// </value>
	public float Damage {
		get {
			return damage;
		}
		set {
			damage = value;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is special rule active.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is special rule active; otherwise, <c>false</c>.
	/// </value>
	public bool GlobalRulesActive {
		get {
			return globalRulesActive;
		}
	}
	
	/// <summary>
	/// Gets the tournament.
	/// </summary>
	/// <value>
	/// The tournament.
	/// </value>
	public GLTournament Tournament {
		get {
			return tournament;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is specials diabled.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is specials diabled; otherwise, <c>false</c>.
	/// </value>
	public bool SpecialsDisabled {
		get {
			return specialsDisabled;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is kicks diabled.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is kicks diabled; otherwise, <c>false</c>.
	/// </value>
	public bool KicksDisabled {
		get {
			return kicksDisabled;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is pow ups disabled.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is pow ups disabled; otherwise, <c>false</c>.
	/// </value>
	public bool PowerUpsDisabled {
		get {
			return powerUpsDisabled;
		}
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is players loaded.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is players loaded; otherwise, <c>false</c>.
	/// </value>
	public bool PlayersLoaded {
		get {
			return playersLoaded;
		}
	}
	
	/// <summary>
	/// Gets the playing delta.
	/// </summary>
	/// <value>
	/// The playing delta.
	/// </value>
	public float PlayingDelta {
		get {
			return playingDelta;
		}
	}
	
	/// <summary>
	/// Gets or sets the state.
	/// </summary>
	/// <value>
	/// The state.
	/// </value>
	public GameState State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}
	
	#endregion
    
}

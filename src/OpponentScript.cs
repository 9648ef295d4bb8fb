/*
 * Steers a player's ragdoll from touch input. On the owning client that isn't the server, Update
 * turns the touch into a level-space target in control, and FixedUpdate sends it by RPC only when
 * it changes. On the server, UpdateControl stores the received target, and FixedUpdate pushes the
 * controllable part toward it with a force each physics step. The owning client also draws a
 * fading touch marker, a dotted line from the head to the touch, and pulsing kick and special
 * indicators. SetSwitchedControl starts a mode that negates control and that Update ends after ten
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpponentScript : Photon.MonoBehaviour 
{
	public Vector2 speed = new Vector2(50, 50);
	
	private float levelWidth;
	private float levelHeight;
	
	Vector2 movement = new Vector2(0,0);
	private Vector2 control = new Vector2(0,0);
	private Vector2 touch = new Vector2(0,0);
	private Vector2 lastSentControl = new Vector2(0,0);

	private float ortographicWidth;
	private float ortographicHeight;

	public GameObject controllablePart;
	public GameObject body;

	Texture2D touchTexture;
	Texture2D touchGuidingLineTexture;
	bool controlling;
	bool touchStartInside;
	Texture2D specialIndicatorTexture;
	Texture2D kickIndicatorTexture;

	public float touchDeltaTime = 1f;

	Camera cam;
	float ratio;
	SoundsScript soundScript;

	Queue<TimeQueuePositionItem> movementPoints = new Queue<TimeQueuePositionItem>();

	Vector2 headPosInPx;

	float switchedDelta;
	bool switched;
	
	// Use this for initialization
	void Start () 
	{
		ratio = ScreenHelper.GetScreenRatio ();
		
		soundScript = GameObject.Find ("SoundsGameplay").GetComponent<SoundsScript> ();
		
		GameObject boundaries = GameObject.Find("Boundaries");
		BoundaryScript boundaryScript = boundaries.GetComponent<BoundaryScript>();
		
		levelWidth = boundaryScript.levelSize.x;
		levelHeight = boundaryScript.levelSize.y;
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		// Visible width in world units is the aspect ratio times twice the orthographic size. For
		// example, 1920x1080 with size 5 gives about 17.78 units against a height of 10.
		ortographicWidth = cam.pixelWidth / (float)cam.pixelHeight * cam.orthographicSize * 2;
		ortographicHeight = cam.orthographicSize * 2;
		
		touchTexture = (Texture2D) Resources.Load("touch", typeof(Texture2D));
		touchGuidingLineTexture = (Texture2D) Resources.Load("guiding_line", typeof(Texture2D));

		specialIndicatorTexture = Resources.Load("icons/indicator_special", typeof(Texture2D)) as Texture2D;
		kickIndicatorTexture = Resources.Load("icons/indicator_kick", typeof(Texture2D)) as Texture2D;

	}

	// Update is called once per frame
	void Update () 
	{
		// Counts seconds since the last accepted touch. OnGUI fades the touch marker with it.
		touchDeltaTime += Time.deltaTime;

		bool touching = Input.touchCount > 0;
		if (touching && IsPlayerOfClient() && !GameController.Instance.IsGameServer()){
			// A touch is accepted inside the side margins, or anywhere once the gesture has
			// started inside, so dragging into the margins keeps steering. touchStartInside is set
			// only on the frame control begins.
			if (IsInsideGamePlayArea() || touchStartInside){
				control = calculateControl();
				touchDeltaTime = 0;
				if (!GameController.Instance.Player.controlled){
					touchStartInside = true;
				}
				GameController.Instance.Player.controlled = true;
			}
		}

		if (!touching && IsPlayerOfClient() && !GameController.Instance.IsGameServer ()){
			control = new Vector2(0,0);
			GameController.Instance.Player.controlled = false;
			touchStartInside = false;
		}

		if (switched){
			control *= -1;
		}

		switchedDelta += Time.deltaTime;
		// switchedDelta also grows while not switched, but SetSwitchedControl resets it to zero,
		// so the mode always lasts ten seconds from its start.
		if (switched && switchedDelta > 10f){
			UnsetSwitchedControl();
		}
	}
	
	void FixedUpdate()
	{
		// Server side for other players' objects. A target with either coordinate exactly zero
		// applies no force.
		if (GameController.Instance.IsGameServer () && !IsPlayerOfClient()){
			if (control.x != 0 && control.y != 0){
				float cx = control.x;
				float cy = control.y;
				
				float magnitude = Mathf.Sqrt((controllablePart.transform.position.x - cx) * (controllablePart.transform.position.x - cx) + (controllablePart.transform.position.y - cy) * (controllablePart.transform.position.y - cy));
				float directionX = -(controllablePart.transform.position.x - cx) / magnitude;
				float directionY = -(controllablePart.transform.position.y - cy) / magnitude;
				
				// Direction is the unit vector from the part to the target. With speed (50,50),
				// the force is 50*15 = 750 along that direction.
				movement = new Vector2(speed.x * directionX, speed.y * directionY);
				
				controllablePart.GetComponent<Rigidbody2D>().AddForce(movement * 15);
			}
		} else {
			// The owner sends its target while mouse button 0 is held, and a zero target
			// otherwise.
			if (!GameController.Instance.IsGameServer () && IsPlayerOfClient () && GameController.Instance.Player.ControlEnabled) {
				if (Input.GetMouseButton (0)) {
					SendControl (control);
				} else {
					SendControl (new Vector2 (0, 0));
				}
				// Refreshes the head's pixel position for OnGUI's indicators and guiding line.
				calculateHeadInPx();
			}
		}
	}

	void SendControl(Vector2 m){
		// Exact float comparison against the last sent value, so a steady target produces no
		// further RPCs.
		if (m.x != lastSentControl.x || m.y != lastSentControl.y) {
			photonView.RPC ("UpdateControl", PhotonTargets.Others, GameController.Instance.Player.PlayerId, m.x, m.y);
			lastSentControl = m;
		}
	}

	[RPC]
	public void UpdateControl(int playerId, float x, float y){
		if (GameController.Instance.IsGameServer ()) {
			// The server keeps the target rounded to one decimal, for example 3.14 becomes 3.1.
			control = new Vector2((float)Math.Round (x, 1), (float)Math.Round (y, 1));
		}
	}

	private Vector2 calculateControl()
	{
		float cx = Input.touches[0].position.x;
		float cy = Input.touches[0].position.y;
		
		
		// testing pripustimej zona
		cx = Mathf.Max (100*ratio, cx);
		// Clamps x to 100*ratio pixels from each edge, the same strip that IsInsideGamePlayArea
		// tests.
		cx = Mathf.Min (Screen.width-100*ratio, cx);
		
		cy = Mathf.Max (0, cy);
		cy = Mathf.Min (Screen.height, cy);
		
		// screen to world coordinates
		float level_cx = (cx / Screen.width) * levelWidth - levelWidth/2;
		// Maps pixels to level units centred on zero. With a 1000 px width and levelWidth 20, cx
		// 750 gives 0.75*20-10 = 5.
		float level_cy = (cy / Screen.height) * levelHeight - levelHeight/2;

		if (switched) {
			// In switched mode the drawn touch point is mirrored through the screen centre.
			touch = new Vector2 (Screen.width - cx, Screen.height - cy);
		} else {
			touch = new Vector2 (cx, cy);
		}

		return new Vector2(level_cx, level_cy);
	}
	
	private bool IsPlayerOfClient(){
		// The object's tag must parse as an integer player id, or Convert.ToInt32 throws.
		return GameController.Instance.Player.PlayerId == Convert.ToInt32(gameObject.tag);
	}

	private bool IsInsideGamePlayArea(){
		if (Input.touchCount == 0) {
			return false;
		}
		return Input.touches [0].position.x > 100 * ratio && Input.touches [0].position.x < Screen.width - 100 * ratio;
	}

	public void OnGUI(){
		// The marker and guiding line appear only while both control coordinates are nonzero.
		if (IsPlayerOfClient () && (control.x != 0 && control.y != 0)) {

			// Alpha starts at 0.75 and drops by 2 per second since the last touch, reaching 0
			// after 0.375 s.
			float alpha = Mathf.Max(0.75f - touchDeltaTime * 2, 0);
			GUI.color = new Color (1f, 1f, 1f, alpha);
			GUI.DrawTexture (new Rect (touch.x - 40 * ratio, Screen.height - touch.y - 40 * ratio, 80 * ratio, 80 * ratio), touchTexture);
			GUI.color = new Color (1f, 1f, 1f, 0.75f);
			drawGuidingLine ();
		}

		if (!GameController.Instance.KicksDisabled && IsPlayerOfClient () && GameController.Instance.Player.isKickCharged ()) {
			// |sin(5t)|*0.7+0.3 pulses the alpha between 0.3 and 1.
			GUI.color = new Color (1f, 1f, 1f, Mathf.Abs (Mathf.Sin (Time.realtimeSinceStartup * 5)) * 0.7f + 0.3f);
			GUI.DrawTexture (new Rect (headPosInPx.x - 40 * ratio, headPosInPx.y - 25 * ratio, 24 * ratio, 24 * ratio), kickIndicatorTexture);
		}

		if (!GameController.Instance.SpecialsDisabled && IsPlayerOfClient() && GameController.Instance.SpecialSkill.Enabled){
			GUI.color = new Color (1f, 1f, 1f, Mathf.Abs(Mathf.Sin(Time.realtimeSinceStartup * 5)) * 0.7f + 0.3f);
			GUI.DrawTexture (new Rect (headPosInPx.x - 40 * ratio, headPosInPx.y + 5*ratio, 24 * ratio, 24 * ratio), specialIndicatorTexture);
		}

		// Restores opaque white so later GUI drawing is not tinted.
		GUI.color = new Color (1f, 1f, 1f, 1f);
	}

	private void calculateHeadInPx(){
		// Camera offset times pixels per world unit, plus half the screen. y is flipped because
		// GUI coordinates start at the top-left.
		float x = (controllablePart.transform.position.x - cam.transform.position.x) * cam.pixelWidth / ortographicWidth + cam.pixelWidth / 2;
		float y = cam.pixelHeight - ((controllablePart.transform.position.y - cam.transform.position.y) * cam.pixelHeight / ortographicHeight + cam.pixelHeight / 2);
	
		headPosInPx = new Vector2 (x, y);
	}

	private void drawGuidingLine(){
		// touch has a bottom-left origin, so y is flipped into GUI space to match headPosInPx.
		Vector2 touchInPx = new Vector2 (touch.x, Screen.height - touch.y);

		float distance = Vector2.Distance(touchInPx, headPosInPx);
		Vector2 direction = touchInPx - headPosInPx;

		// One dot per 20 px, skipping the first two and last three steps. For a distance of 200,
		// d=10 and dots sit at 20% through 70% of the way.
		int d = Mathf.RoundToInt(distance / 20);

		for (int i = 2; i <= d - 3; i++) {
			GUI.DrawTexture(new Rect(headPosInPx.x - 2*ratio + ((float)i / d * direction.x), headPosInPx.y - 2*ratio + ((float)i / d * direction.y),4*ratio,4*ratio), touchGuidingLineTexture);
		}
	}

	public void SetSwitchedControl() {
		// Restarts the ten-second timer that Update checks.
		switchedDelta = 0;
		switched = true;
	}

	public void UnsetSwitchedControl() { 
		switched = false;
	}
	
}

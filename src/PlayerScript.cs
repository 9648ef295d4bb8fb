using System;
using UnityEngine;

/// <summary>
/// Steers the local player's fighter on the host: a touch inside the play band becomes a target in
/// level coordinates, and force toward it is applied to the controllable part. The host-side
/// counterpart of OpponentScript, which steers a remote player's fighter.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public Vector2 speed = new Vector2(50, 50);

	public GameObject controllablePart;
	public GameObject head;
	public GameObject body;

	private float levelWidth;
	private float levelHeight;

	private Vector2 control = new Vector2(0,0);
	private Vector2 touch = new Vector2(0,0);
	private bool touchStartInside;
	private float touchDeltaTime = 1f;

	Texture2D touchTexture;
	float ratio;

	float switchedDelta;
	bool switched;

	// Use this for initialization
	void Start ()
	{
		ratio = ScreenHelper.GetScreenRatio ();

		BoundaryScript boundaryScript = GameObject.Find("Boundaries").GetComponent<BoundaryScript>();
		levelWidth = boundaryScript.levelSize.x;
		levelHeight = boundaryScript.levelSize.y;

		touchTexture = (Texture2D) Resources.Load("touch", typeof(Texture2D));
	}

	// Update is called once per frame
	void Update ()
	{
		touchDeltaTime += Time.deltaTime;

		if (IsPlayerOfClient()) {
			// As in OpponentScript, a touch that starts in a side margin is ignored unless the drag
			// began inside the play area.
			if (Input.touchCount > 0) {
				if (IsInsideGamePlayArea() || touchStartInside) {
					// Switched control mirrors the target through the level centre.
					control = switched ? calculateControl() * -1 : calculateControl();
					touchDeltaTime = 0;
					if (!GameController.Instance.Player.controlled) {
						touchStartInside = true;
					}
					GameController.Instance.Player.controlled = true;
				}
			} else {
				control = new Vector2(0,0);
				GameController.Instance.Player.controlled = false;
				touchStartInside = false;
			}
		}

		switchedDelta += Time.deltaTime;
		// Switched control expires on its own after 10 seconds.
		if (switched && switchedDelta > 10f) {
			UnsetSwitchedControl();
		}
	}

	void FixedUpdate()
	{
		// Force is applied only once controls are live, and, as in OpponentScript, a control with
		// either axis exactly zero is no input.
		if (IsPlayerOfClient() && GameController.Instance.IsGameServer() && GameController.Instance.Player.ControlEnabled && control.x != 0 && control.y != 0) {
			Vector3 part = controllablePart.transform.position;
			// A unit vector from the part to the target, so the force depends only on speed.
			float magnitude = Mathf.Sqrt((part.x - control.x) * (part.x - control.x) + (part.y - control.y) * (part.y - control.y));
			Vector2 movement = new Vector2(speed.x * -(part.x - control.x) / magnitude, speed.y * -(part.y - control.y) / magnitude);

			controllablePart.GetComponent<Rigidbody2D>().AddForce(movement * 15);
		}
	}

	/// <summary>
	/// Clamps touch 0 to the playable band, then maps screen pixels to level coordinates centred on
	/// zero, as OpponentScript.calculateControl does.
	/// </summary>
	private Vector2 calculateControl()
	{
		float cx = Input.touches[0].position.x;
		float cy = Input.touches[0].position.y;

		cx = Mathf.Max (100*ratio, cx);
		cx = Mathf.Min (Screen.width-100*ratio, cx);

		cy = Mathf.Max (0, cy);
		cy = Mathf.Min (Screen.height, cy);

		float level_cx = (cx / Screen.width) * levelWidth - levelWidth/2;
		float level_cy = (cy / Screen.height) * levelHeight - levelHeight/2;

		// The marker is mirrored too, so it stays under the finger while steering is reversed.
		if (switched) {
			touch = new Vector2 (Screen.width - cx, Screen.height - cy);
		} else {
			touch = new Vector2 (cx, cy);
		}

		return new Vector2(level_cx, level_cy);
	}

	private bool IsPlayerOfClient()
	{
		return GameController.Instance.Player.PlayerId == Convert.ToInt32(gameObject.tag);
	}

	private bool IsInsideGamePlayArea()
	{
		return Input.touches [0].position.x > 100 * ratio && Input.touches [0].position.x < Screen.width - 100 * ratio;
	}

	public void OnGUI()
	{
		if (IsPlayerOfClient () && (control.x != 0 && control.y != 0)) {
			// The marker fades out over about 0.375 seconds after the last touch.
			GUI.color = new Color (1f, 1f, 1f, Mathf.Max(0.75f - touchDeltaTime * 2, 0));
			GUI.DrawTexture (new Rect (touch.x - 40 * ratio, Screen.height - touch.y - 40 * ratio, 80 * ratio, 80 * ratio), touchTexture);
			GUI.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	public void SetSwitchedControl()
	{
		switchedDelta = 0;
		switched = true;
	}

	public void UnsetSwitchedControl()
	{
		switched = false;
	}
}

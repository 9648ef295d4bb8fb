/*
 * Lets the player pick fill and outline colors by clicking an HSV texture and edit the nick, while
 * a ragdoll preview shows the result. The constructor scales the picker rects by ratio and spawns
 * the preview with the saved colors and equipment. LeftColumn samples the texture pixel under a
 * click and stores both the color and the click position in playerDef. The nick is edited as a
 * local copy, then written back and saved in OnScreenLeave, which also destroys the preview.
 */
using UnityEngine;

public class ColorScreen : MenuScreen
{
	private Texture2D clrSpaceTexture;
	private Texture2D clrSpaceRing;
	/// <summary>
	/// The outer rect is where the texture is drawn. The inner rect, inset by clrSpaceMargin on
	/// every side, is the only area that accepts clicks.
	/// </summary>
	private Rect clrSpaceRect1;
	private Rect clrSpaceInRect1;
	private Rect clrSpaceRect2;
	private Rect clrSpaceInRect2;
	private float clrSpaceMargin = 10f;
	private Vector2 clrSpacePos1;
	private Vector2 clrSpacePos2;
	private GameObject playerGameObject;
	private string nick;
	
	public ColorScreen()
	{
		OnScreenChanged();
		
		clrSpaceTexture = Resources.Load("hsv_space2", typeof(Texture2D)) as Texture2D;
		clrSpaceRing = Resources.Load("color_picker_ring", typeof(Texture2D)) as Texture2D;
		
		// The margin is scaled by ratio before the rects use it.
		clrSpaceMargin *= ratio;
		clrSpacePos1 = new Vector2(0, 65 * ratio);
		clrSpacePos2 = new Vector2(0, 260 * ratio);
		clrSpaceRect1 = new Rect(clrSpacePos1.x, clrSpacePos1.y, 260 * ratio, 124 * ratio);
		// With ratio 2 the margin is 20, the outer rect is 520x248 at (0,130), and the inner rect
		// is 480x208 at (20,150).
		clrSpaceInRect1 = new Rect(clrSpacePos1.x + clrSpaceMargin, clrSpacePos1.y + clrSpaceMargin, 260 * ratio - 2 * clrSpaceMargin, 124 * ratio - 2 * clrSpaceMargin);
		clrSpaceRect2 = new Rect(clrSpacePos2.x, clrSpacePos2.y, 260 * ratio, 124 * ratio);
		clrSpaceInRect2 = new Rect(clrSpacePos2.x + clrSpaceMargin, clrSpacePos2.y + clrSpaceMargin, 260 * ratio - 2 * clrSpaceMargin, 124 * ratio - 2 * clrSpaceMargin);
		
		// The preview is spawned at world x=3. Colors and the hat, glove and shorts ids are pushed
		// with SendMessage, so the prefab needs receivers with these method names or Unity logs an
		// error.
		playerGameObject = (GameObject)GameObject.Instantiate(Resources.Load("RagdollPhotonColor4", typeof(GameObject)), new Vector3(3, 0, 0), new Quaternion());
		playerGameObject.SendMessage("SetFillColor", playerDef.fillClr);
		playerGameObject.SendMessage("SetOutlineColor", playerDef.outlineClr);
		playerGameObject.SendMessage("SetHats", playerDef.hatEqupId);
		playerGameObject.SendMessage("SetGloves", playerDef.glowesEqupId);
		playerGameObject.SendMessage("SetShorts", playerDef.shortsEqupId);
		
		// The text field edits this copy, and OnScreenLeave writes it back to playerDef.
		nick = playerDef.nick;
	}
	
	protected override void OnScreenChanged()
	{
		
	}
	
	protected override void OnScreenLeave()
	{
		playerDef.nick = nick;
		PreferencesManager.SavePlayerDefinition();
		GameObject.Destroy(playerGameObject);
	}

	protected override void LeftColumn()
	{
		GUILayout.Label("Fill color", Menu.Instance.frameStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		
		// Stored positions are relative to the picker's corner, so the rect offset is added back.
		// The ring is drawn as a 10*ratio square centered on that point.
		Vector2 fillPos = playerDef.fillClrPos + clrSpacePos1;
		GUI.DrawTexture(clrSpaceRect1, clrSpaceTexture);
		// The fill marker scales with ratio, as the outline marker below does.
		GUI.DrawTexture(new Rect(fillPos.x - 5 * ratio, fillPos.y - 5 * ratio, 10 * ratio, 10 * ratio), clrSpaceRing);
		Vector2 mousePos = Event.current.mousePosition;
		Event e = Event.current;
		// Mouse events such as presses and drags inside the inner rect pick a color, so dragging
		// updates the preview continuously.
		if (clrSpaceInRect1.Contains(e.mousePosition) && e.isMouse == true)
		{
			// These map screen pixels to texels. For a 520-pixel-wide texture at ratio 1 the scale
			// is 2, so a click at x=100 samples texel 200.
			float texScaleX = clrSpaceTexture.width / 260f / ratio;
			float texScaleY = clrSpaceTexture.height / 124f / ratio;
			Vector2 fillClickPos = mousePos - clrSpacePos1;
			// GetPixel counts rows from the bottom, so y is flipped. With height 248 and scale 2,
			// a click at y=0 reads row 247.
			Color pix = clrSpaceTexture.GetPixel((int)(texScaleX * fillClickPos.x), clrSpaceTexture.height - (int)(texScaleY * fillClickPos.y) - 1);
			playerDef.fillClr = pix;
			playerDef.fillClrPos = fillClickPos;
			playerGameObject.SendMessage("SetFillColor", playerDef.fillClr);
		}
		
		GUILayout.Space(10 * ratio);
		GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);

		GUILayout.Label("Outline color", Menu.Instance.frameStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10 * ratio);
		// Below level 5 the method returns early, so the outline picker is neither drawn nor able
		// to take clicks.
		if(playerDef.lvl < 5) {
			GUIContent lockContent = new GUIContent(" You need to reach level 5\n to unlock outline color", i_lock);
			GUILayout.Label(lockContent, Menu.Instance.frameStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
			return;
		}
 
		Vector2 outlinePos = playerDef.outlineClrPos + clrSpacePos2;
		GUI.DrawTexture(clrSpaceRect2, clrSpaceTexture);
		GUI.DrawTexture(new Rect(outlinePos.x - 5 * ratio, outlinePos.y - 5 * ratio, 10 * ratio, 10 * ratio), clrSpaceRing);
		if (clrSpaceInRect2.Contains(e.mousePosition) && e.isMouse == true)
		{
			float texScaleX = clrSpaceTexture.width / 260f / ratio;
			float texScaleY = clrSpaceTexture.height / 124f / ratio;
			Vector2 outlineClickPos = mousePos - clrSpacePos2;
			Color pix = clrSpaceTexture.GetPixel((int)(texScaleX * outlineClickPos.x), clrSpaceTexture.height - (int)(texScaleY * outlineClickPos.y) - 1);
			playerDef.outlineClr = pix;
			playerDef.outlineClrPos = outlineClickPos;
			playerGameObject.SendMessage("SetOutlineColor", playerDef.outlineClr);
		}
	}

	protected override void RightColumn()
	{
		nick = GUILayout.TextField(nick, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10f);
		GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10f);
		GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10f);
		GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10f);
		GUILayout.Label(string.Empty, Menu.Instance.emptyStyle, GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio));
		GUILayout.Space(10f);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label(string.Empty);
		if (GUILayout.Button(i_back, Menu.Instance.greyButtonStyle, GUILayout.Width(57 * ratio), GUILayout.Height(57 * ratio))){
			// Saves the picked colors before leaving. The nick is copied into playerDef later, in
			// OnScreenLeave.
			PreferencesManager.SavePlayerDefinition();
			PreviousScreen();
		}
		GUILayout.EndHorizontal();
	}
}

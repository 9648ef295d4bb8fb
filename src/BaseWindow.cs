/*
 * Base for modal popups: the constructor builds screen-scaled styles once, drawOnGUI draws a
 * backdrop and a modal window only while Showing is true, and subclasses fill in drawContent,
 * which Unity calls inside that window.
 */
using UnityEngine;

public abstract class BaseWindow {
    
    protected float ratio;

    private Rect rect;
    private bool showing = false;
    protected string caption;
    protected GUIStyle labelStyle;
    protected GUIStyle iconStyle;
    protected GUIStyle windowBgStyle;

    public BaseWindow(Rect rect) {
        this.rect = rect;
        // ratio scales every size and font; for a ratio of 1.5, labelStyle gets font size 24.
        ratio = ScreenHelper.GetScreenRatio();
        labelStyle = new GUIStyle();
        labelStyle.wordWrap = true;
        labelStyle.fontSize = Mathf.RoundToInt(16 * ratio);
        labelStyle.margin = new RectOffset(4, 4, 4, 4);
        labelStyle.padding = new RectOffset(0, 0, 16, 16);
        labelStyle.normal.textColor = Color.white;
        labelStyle.alignment = TextAnchor.UpperCenter;
        iconStyle = new GUIStyle();
        iconStyle.alignment = TextAnchor.MiddleCenter;
        windowBgStyle = new GUIStyle();
        windowBgStyle.normal.background = (Texture2D)Resources.Load("frame_full_light", typeof(Texture2D));
        windowBgStyle.overflow.bottom = 10;
        windowBgStyle.border = new RectOffset(24, 24, 24, 24);
        windowBgStyle.fontSize = Mathf.RoundToInt(20 * ScreenHelper.GetScreenRatio() * 0.8f);
    }

    public void drawOnGUI() {
        if (showing) {
            // The backdrop reaches 24 pixels past each screen edge, so the texture's 24-pixel
            // borders fall off-screen and the whole screen is covered.
            GUI.Label(new Rect(-24, -24, Screen.width + 48, Screen.height + 48), string.Empty, windowBgStyle);
            GUI.ModalWindow(0, rect, drawContent, caption);
        }
    }

    public virtual void drawContent(int windowID) {
    }

    public bool Showing {
        get {
            return showing;
        }
        set {
            showing = value;
        }
    }

    protected string FormattedDuration(float time) {
        // For 125.7 seconds this gives "02:05"; minutes are not wrapped, so 3725 gives "62:05".
        string minutes = Mathf.FloorToInt(time / 60f).ToString("00");
        string seconds = Mathf.FloorToInt(time % 60f).ToString("00");
        return minutes + ":" + seconds;
    }
    
}

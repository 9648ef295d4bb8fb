/*
 * Shows a modal reward popup: an icon, a message, and the coin and XP amounts each prefixed with a
 * plus sign, above an OK button that hides it. The caller fills the public fields and sets
 * Showing, and BaseWindow's drawOnGUI then calls drawContent on each GUI pass.
 */
using UnityEngine;

public class AccomplishmentWindow : BaseWindow {

    private MenuScreen menuScreen;

    public string accText = string.Empty;
    public int reward = 0;
    public int xpPoints = 0;
    public Texture2D accIcon;
    public Texture2D coinsIcon;
    public Texture2D xpIcon;

    private float width;

    /// <summary>
    /// The window's rect width is kept so the icon and message labels span the full window.
    /// </summary>
    public AccomplishmentWindow(Rect rect, MenuScreen menuScreen, Texture2D coinsIcon, Texture2D xpIcon) : base(rect) {
        this.menuScreen = menuScreen;
        this.coinsIcon = coinsIcon;
        this.xpIcon = xpIcon;
        this.width = rect.width;
    }

    public override void drawContent(int windowID) {
        caption = "Congratulations!";

        GUILayout.Space(20*ratio);
        GUILayout.Label(accIcon, iconStyle, GUILayout.Width(width), GUILayout.Height(57 * ratio));
        GUILayout.Label(accText, labelStyle, GUILayout.Width(width), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // With reward 50 this label reads " +50" beside the coin icon; the XP label below uses the
        // same format.
        GUILayout.Label(new GUIContent(" +" + reward, coinsIcon), Menu.instance.frameWhiteStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.Label(new GUIContent(" +" + xpPoints, xpIcon), Menu.instance.frameWhiteStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        
        GUILayout.Space(10 * ratio);
        
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            Showing = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
    
}

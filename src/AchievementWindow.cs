/*
 * Modal popup telling the player an Internet connection is needed for an online match; its OK
 * button sets Showing to false, so drawOnGUI stops drawing it.
 */
using UnityEngine;

public class AchievementWindow : BaseWindow {

    public AchievementWindow(Rect rect) : base(rect) {
    }

    public override void drawContent(int windowID) {
        caption = "No Internet Connection!";

        GUILayout.Space(20*ratio);
        GUILayout.Label("Please, connect to the Internet to play online match.", labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button("OK", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            Showing = false;
        }
    }
    
}

/*
 * Modal popup telling the player the match was lost by forfeit after the connection dropped; its
 * Continue button sets Showing to false, which ends drawing on the next drawOnGUI.
 */
using UnityEngine;

public class DisconnectedWindow : BaseWindow {

    public DisconnectedWindow(Rect rect) : base(rect) {
    }

    public override void drawContent(int windowID) {
        caption = "Connection lost";

        GUILayout.Space(20*ratio);
        GUILayout.Label("You lost the match by forfeit. Please ensure that you do not interrupt the game or the connection next time.", labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Space(10 * ratio);
        if (GUILayout.Button("Continue", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio))) {
            Showing = false;
        }
    }

}

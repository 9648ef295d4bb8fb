/*
 * Shows one tutorial step with the image and text given at construction, and starts the game when
 * the player presses OK. Caption, text and image stay fixed for each instance, and drawContent
 * only lays them out, scaled by ratio.
 */
using UnityEngine;

public class Tutorial1Window : BaseWindow
{
    GameController controller;
    public Texture2D image;
    string text;
    string objective;

    public Tutorial1Window(Rect rect, GameController controller, string caption, string text, Texture2D image) : base(rect)
    {
        this.controller = controller;
        labelStyle.alignment = TextAnchor.MiddleLeft;

        this.caption = caption;
        this.text = text;
        this.image = image;
    }

    public override void drawContent(int windowID)
    {
        GUILayout.Space(30 * ratio);
        GUILayout.Label(image, iconStyle, GUILayout.Width(530 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Label(text, labelStyle, GUILayout.Width(530 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Space(10 * ratio);
        GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Pressing OK hides the step and then calls GameStarted on the controller given to the
            // constructor.
            if (GUILayout.Button("OK", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                Showing = false;
                controller.GameStarted();
            }
            GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}

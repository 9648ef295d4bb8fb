/*
 * Shows the tutorial completion message. On Continue, it hides itself and loads the
 * LoadingScreenTutorial level through ScreenManager. The caption is set on each draw rather than
 * in the constructor.
 */
using UnityEngine;

public class Tutorial2Window : BaseWindow
{
    GameController controller;
    public Texture2D image;
    string text;
    string objective;

    public Tutorial2Window(Rect rect) : base(rect)
    {
        labelStyle.alignment = TextAnchor.MiddleLeft;
    }

    public override void drawContent(int windowID)
    {
        caption = "Good job!";
        GUILayout.Space(20 * ratio);
        GUILayout.Label("You have completed the tutorial. Now you can start fighting. Good luck!", labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Space(10 * ratio);
        // Flexible spaces on both sides centre the 260-unit Continue button.
        GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Continue", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                Showing = false;
				ScreenManager.LoadLevel("LoadingScreenTutorial");
            }
            GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}

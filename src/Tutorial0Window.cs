/*
 * Shows the opening tutorial prompt in a BaseWindow: a fixed caption and warning text, with a
 * centred Continue button. Continue only hides the window and starts nothing else. The caption is
 * set again on every draw.
 */
using UnityEngine;

public class Tutorial0Window : BaseWindow
{
    GameController controller;
    public Texture2D image;
    string text;
    string objective;

    public Tutorial0Window(Rect rect) : base(rect)
    {
        labelStyle.alignment = TextAnchor.MiddleLeft;
    }

    public override void drawContent(int windowID)
    {
        caption = "Street fighting 2";
        GUILayout.Space(20 * ratio);
        GUILayout.Label("Warning: you are going to fight! Take a short tutorial to learn how to.", labelStyle, GUILayout.Width(260 * ratio), GUILayout.Height(124 * ratio));
        GUILayout.Space(10 * ratio);
        // Flexible spaces on both sides centre the 260-unit button in its row.
        GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Continue", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                Showing = false;
            }
            GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
}

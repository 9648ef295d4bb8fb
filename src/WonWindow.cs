/*
 * Shows the victory summary for a finished match. The left column holds duration, life left and
 * coin reward; the right holds max combo, kicks and XP gained. A Continue button then hides the
 * window and closes the game through the GameController. All positions and sizes are multiplied by
 * the base ratio, and every value is read from the controller on each draw.
 */
using UnityEngine;

public class WonWindow : BaseWindow
{
    GameController controller;

    public WonWindow(Rect rect, GameController controller) : base(rect)
    {
        this.controller = controller;
        labelStyle.alignment = TextAnchor.MiddleLeft;
    }

    public override void drawContent(int windowID)
    {
        // No life check is made here, so the caption is always the win text.
        caption = "You won!";

        GUILayout.BeginArea(new Rect(10 * ratio, 67 * ratio, 240 * ratio, 412 * ratio));
            GUILayout.BeginHorizontal();
                GUILayout.Label("Duration:", labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                GUILayout.Label(FormattedDuration(controller.PlayingDelta), controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();

            GUILayout.Space(10 * ratio);

            GUILayout.BeginHorizontal();
                GUILayout.Label("Life remaining:", labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                // Life is shown as a rounded percent, so a remaining ratio of 0.73 gives 73%.
                GUILayout.Label(Mathf.RoundToInt(controller.Player.LifeRatioRemaining * 100) + "%", controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();

            GUILayout.Space(10 * ratio);

            GUILayout.BeginHorizontal();
                // The Reward and XP rows narrow the name cell to 120 and widen the value cell to
                // 100, which holds an icon beside the number.
                GUILayout.Label("Reward:", labelStyle, GUILayout.Width(120 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                // The value pairs text such as " +50" with the coin icon from the controller; the
                // leading space separates the number from the icon.
                GUILayout.Label(new GUIContent(" +" + controller.Reward, controller.i_coins), controller.frameLabelStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();
        GUILayout.EndArea();

        // The right column starts at x 300, with the same top and size as the left.
        GUILayout.BeginArea(new Rect(300 * ratio, 67 * ratio, 240 * ratio, 412 * ratio));
            GUILayout.BeginHorizontal();
                GUILayout.Label("Max Combo:", labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                GUILayout.Label("" + controller.Player.MaxCombo, controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();

            GUILayout.Space(10 * ratio);

            GUILayout.BeginHorizontal();
                GUILayout.Label("Kicks:", labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                GUILayout.Label("" + controller.Player.Kicks, controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();

            GUILayout.Space(10 * ratio);

            GUILayout.BeginHorizontal();
                GUILayout.Label("XP Points:", labelStyle, GUILayout.Width(120 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                GUILayout.Label(new GUIContent(" +" + controller.XpPoints, controller.i_xp), controller.frameLabelStyle, GUILayout.Width(100 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();
        GUILayout.EndArea();

        // Continue sits at y 278, below the left column's three rows, which end at 67 + 3×57 +
        // 2×10 = 258.
        GUILayout.BeginArea(new Rect(145 * ratio, 278 * ratio, 260 * ratio, 57 * ratio));
            if (GUILayout.Button("Continue", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                Showing = false;
                controller.CloseGame();
            }
        GUILayout.EndArea();
    }
}

/*
 * Shows the end-of-training summary in a BaseWindow. The caption and the middle statistic depend
 * on whether the player still has life, and Continue hides the window and closes the game through
 * the GameController. The layout is two columns and a button row, with every position and size
 * multiplied by the base ratio. The controller is passed in at construction and read on every
 * draw.
 */
using UnityEngine;

public class TrainingFinishWindow : BaseWindow
{
    GameController controller;

    public TrainingFinishWindow(Rect rect, GameController controller) : base(rect)
    {
        this.controller = controller;
        // MiddleLeft keeps each stat name at the left edge of its 160-unit cell, vertically
        // centred.
        labelStyle.alignment = TextAnchor.MiddleLeft;
    }

    public override void drawContent(int windowID)
    {
        // Life above zero counts as a win; zero or negative life is a loss. The same test below
        // picks which second row is drawn.
        if (controller.Player.Life > 0)
        {
            caption = "You won!";
        }
        else
        {
            caption = "You lost";
        }

        // The left column starts at x 10, y 67 before scaling; with ratio 2 it becomes x 20, y 134
        // and 480 wide.
        GUILayout.BeginArea(new Rect(10 * ratio, 67 * ratio, 240 * ratio, 412 * ratio));
            GUILayout.BeginHorizontal();
                GUILayout.Label("Duration:", labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.FlexibleSpace();
                GUILayout.Label(FormattedDuration(controller.PlayingDelta), controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
            GUILayout.EndHorizontal();

            GUILayout.Space(10 * ratio);

            if (controller.Player.Life > 0)
            {
                GUILayout.BeginHorizontal();
                    GUILayout.Label("Life remaining:", labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                    GUILayout.FlexibleSpace();
                    // The remaining-life ratio is scaled to a rounded percent, so 0.456 gives 46%.
                    GUILayout.Label(Mathf.RoundToInt(controller.Player.LifeRatioRemaining * 100) + "%", controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.EndHorizontal();
            }
            else
            {
                GUILayout.BeginHorizontal();
                    GUILayout.Label("Damage caused:", labelStyle, GUILayout.Width(160 * ratio), GUILayout.Height(57 * ratio));
                    GUILayout.FlexibleSpace();
                    // Damage is shown the same way, so 0.8 gives 80%.
                    GUILayout.Label(Mathf.RoundToInt(controller.Damage * 100) + "%", controller.frameLabelStyle, GUILayout.Width(70 * ratio), GUILayout.Height(57 * ratio));
                GUILayout.EndHorizontal();
            }
        GUILayout.EndArea();

        // The right column starts at x 300 and shares the left column's top and size.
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
        GUILayout.EndArea();

        // Continue sits at y 211, below the left column's two rows, which end at 67 + 57 + 10 + 57
        // = 191.
        GUILayout.BeginArea(new Rect(145 * ratio, 211 * ratio, 260 * ratio, 57 * ratio));
            if (GUILayout.Button("Continue", GUILayout.Width(260 * ratio), GUILayout.Height(57 * ratio)))
            {
                Showing = false;
                controller.CloseGame();
            }
        GUILayout.EndArea();
    }
}

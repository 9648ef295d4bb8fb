/*
 * Scales immediate-mode GUI drawing so that layouts designed for a 480-pixel-high screen fill the
 * actual screen height.
 */
using UnityEngine;

public class ScreenHelper {
    /// <summary>
    /// Computed once, when the class is first used; a 960-pixel-high screen gives 2.
    /// </summary>
    protected static float screenRatio = Screen.height/480f;
	
	static Vector2 scale;

	static Vector2 pivotPoint;


	public static void ScaleScreen() {
		scale = new Vector2(screenRatio, screenRatio);
		pivotPoint = new Vector2(Screen.width/2, Screen.height/2);
        GUIUtility.ScaleAroundPivot(scale, pivotPoint);
    }

    public static void RescaleScreen()
    {
        scale = new Vector2(1, 1);
        pivotPoint = new Vector2(Screen.width / 2, Screen.height / 2);
        GUIUtility.ScaleAroundPivot(scale, pivotPoint);
    }

	public static float GetScreenRatio() {
		return screenRatio;
	}
}

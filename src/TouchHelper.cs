/*
 * Tests whether screen touches fall inside a rectangle given in Unity touch coordinates, which are
 * pixels with the origin at the bottom left.
 */
using UnityEngine;

public class TouchHelper
{
    public static bool IsTouchInsideArea(Rect rect)
    {
        // Checks every current touch and returns true if any one lies inside; with no touches the
        // result stays false.
        bool screenTouched = false;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Vector2 pos = Input.touches[i].position;

            if (rect.Contains(pos))
            {
                screenTouched = true;
            }
        }

        return screenTouched;
    }

	public static bool IsTouchInsideArea(Rect rect, int touchId)
	{
		bool screenTouched = false;
		// Only the touch at index touchId counts; if there are that many or fewer touches, the
		// result is false.
		if (Input.touchCount > touchId)
		{
			Vector2 pos = Input.touches[touchId].position;

			if (rect.Contains(pos))
			{
				screenTouched = true;
			}
		}

		return screenTouched;
	}
}

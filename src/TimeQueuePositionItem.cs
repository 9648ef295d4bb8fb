/*
 * Holds a 2D position paired with a time value; both can be read and replaced through properties.
 */
using UnityEngine;

public class TimeQueuePositionItem
{
    private float time;
    private Vector2 position;

    public TimeQueuePositionItem(float time, Vector2 position)
    {
        this.time = time;
        this.position = position;
    }

    public float Time
    {
        get
        {
            return time;
        }

        set
        {
            time = value;
        }
    }

    public Vector2 Position
    {
        get
        {
            return position;
        }

        set
        {
            position = value;
        }
    }
}

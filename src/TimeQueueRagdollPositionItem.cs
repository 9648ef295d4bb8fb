/*
 * Holds one timed snapshot of a ragdoll pose as arrays of positions and rotations, together with a
 * delay and, optionally, an id and a received time. The arrays are stored by reference, so later
 * changes to the caller's arrays show through the properties.
 */
using UnityEngine;

public class TimeQueueRagdollPositionItem
{
    private int id;
    private float delay;
    private float received;
    private Vector3[] positions;
    private Quaternion[] quaternions;

    /// <summary>
    /// This constructor leaves id and received at their default of 0.
    /// </summary>
    public TimeQueueRagdollPositionItem(float delay, Vector3[] positions, Quaternion[] quaternions)
    {
        this.delay = delay;
        this.positions = positions;
        this.quaternions = quaternions;
    }

    /// <summary>
    /// This constructor also records the id and the received time along with the pose.
    /// </summary>
    public TimeQueueRagdollPositionItem(int id, float received, float delay, Vector3[] positions, Quaternion[] quaternions)
    {
        this.id = id;
        this.received = received;
        this.delay = delay;
        this.positions = positions;
        this.quaternions = quaternions;
    }

    public float Delay
    {
        get
        {
            return delay;
        }

        set
        {
            delay = value;
        }
    }

    public Vector3[] Positions
    {
        get
        {
            return positions;
        }

        set
        {
            positions = value;
        }
    }

    public Quaternion[] Quaternions
    {
        get
        {
            return quaternions;
        }

        set
        {
            quaternions = value;
        }
    }

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public float Received
    {
        get
        {
            return received;
        }

        set
        {
            received = value;
        }
    }
}

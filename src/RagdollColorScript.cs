/*
 * Prepares a ragdoll from its child parts and sets its colours. Awake gathers every child sprite
 * renderer, collider and rigidbody. Start stops the parts from colliding with each other and gives
 * them shared drag and mass values. Update pushes the controllable part upward every three
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class RagdollColorScript : MonoBehaviour
{
    private ArrayList partsRenderers = new ArrayList();
    private float lastJumpTime;
    public GameObject controllablePart;

    void Awake ()
	{
        partsRenderers = new ArrayList(gameObject.GetComponentsInChildren<SpriteRenderer>());
	    this.partsColliders = new ArrayList(gameObject.GetComponentsInChildren<Collider2D>());
	    this.partsRigidbodies = new ArrayList(gameObject.GetComponentsInChildren<Rigidbody2D>());
    }

    void Start()
    {
        // Every ordered pair of distinct colliders is passed, so each pair is ignored twice; n
        // colliders make n × (n − 1) calls.
        foreach (Collider2D collider in partsColliders)
        {
            foreach (Collider2D collider2 in partsColliders)
            {
                if (!collider.Equals(collider2))
                {
                    Physics2D.IgnoreCollision(collider, collider2, true);
                }
            }
        }
        foreach (Rigidbody2D body in partsRigidbodies)
        {
            body.angularDrag = angularDrag;
            body.drag = drag;
            body.mass = mass;
        }

        foreach (SpriteRenderer renderer in partsRenderers)
        {
            renderer.castShadows = true;
        }
    }

    void Update ()
	{
        // lastJumpTime starts at 0, so the first impulse comes once more than three seconds of
        // game time have passed.
        if (Time.time - lastJumpTime > 3)
	    {
	        if (controllablePart != null)
	        {
                controllablePart.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 30), ForceMode2D.Impulse); 
	        }
            lastJumpTime = Time.time;
        }
    }

	/// <summary>
	/// Changes only renderers tagged "Fill"; SetOutlineColor does the same for "Outline".
	/// </summary>
	public void SetFillColor (Color color)
	{
		foreach (SpriteRenderer renderer in partsRenderers)
		{
			if (renderer.tag == "Fill")
			{
				renderer.color = color;
			}
		}
	}

	public void SetOutlineColor (Color color)
    {
		foreach (SpriteRenderer renderer in partsRenderers)
		{
			if (renderer.tag == "Outline")
			{
                renderer.color = color;
			}
		}
	}

    /// <summary>
    /// Start applies these to every child rigidbody, replacing the values set on the parts.
    /// </summary>
    private float angularDrag = 1f;
    private float drag = 0.7f;
    private float mass = 1.4f;

    private ArrayList partsColliders = new ArrayList();
    private ArrayList partsRigidbodies = new ArrayList();
}

/*
 * In Start, excludes one of the level boundary colliders from collisions with every collider in
 * the car, then makes the car's child rigidbodies non-kinematic.
 */
using UnityEngine;
using System.Collections;

public class CarScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        System.Collections.ArrayList colliders = new System.Collections.ArrayList(GetComponentsInChildren<Collider2D>());
        BoundaryScript bs = GameObject.Find("Boundaries").GetComponent<BoundaryScript>();

        Collider2D[] boundaries = bs.GetComponents<Collider2D>();

        foreach (Collider2D carCollider in colliders) {
            int i = 0;
            foreach (Collider2D boundaryCollider in boundaries) {
                i++;
                // Only the fourth Collider2D found on the Boundaries object is ignored; the car
                // still collides with the others.
                if (i == 4) {
                    Physics2D.IgnoreCollision(carCollider, boundaryCollider);
                }
            }
        }
        System.Collections.ArrayList rigidbodies = new System.Collections.ArrayList(GetComponentsInChildren<Rigidbody2D>());
        foreach (Rigidbody2D rb in rigidbodies) {
            rb.isKinematic = false;
        }
    }

    // Update is called once per frame
    void Update () {
    }
}

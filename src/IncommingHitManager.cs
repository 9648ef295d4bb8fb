/*
 * Turns 2D collisions into hit events. Obstacle contacts only increase the report's obstacle
 * counter. A contact with another rigidbody whose tag is a player number sends a medium-strength
 * hit to the hit manager.
 */
using System;
using UnityEngine;

public class IncommingHitManager : MonoBehaviour {

	const float MEDIUM_HIT = 100f;
	const float BIG_HIT = 200f;
	const float SMALL_HIT = 30f;

	float lastHitTime;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter2D(Collision2D collision){
		// Collisions are handled only where a game controller exists and the local player id is 0
		// or 1.
		if (GameController.Instance == null || GameController.Instance.Player.PlayerId > 1)
			return;
		
		Collider2D otherCollider = collision.collider;
		
		ContactPoint2D contact = collision.contacts [0];
		
		if (otherCollider.tag.Equals ("Obstacle")) {
			GameController.Instance.Report.obstaclesHit += 1;
			return;
		}
		
		
		
		Rigidbody2D otherRigidBody = contact.collider.GetComponent<Rigidbody2D> ();
		Rigidbody2D myRigidBody = contact.otherCollider.GetComponent<Rigidbody2D> ();

		Vector2 collisionNormal = collision.contacts [0].normal;
		
		// Player ids come from the rigidbody tags. A non-numeric tag makes Convert.ToInt32 throw,
		// the catch absorbs it, and no hit is sent.
		try {
			int controlledPlayerId = Convert.ToInt32 (myRigidBody.tag);
			int otherPlayerId = Convert.ToInt32 (otherRigidBody.tag);
			object[] messages = { myRigidBody, collisionNormal, MEDIUM_HIT, true, controlledPlayerId, otherPlayerId, otherRigidBody };
			// SendMessage passes the array as one argument, so the order of its items is what the
			// Hit receiver relies on.
			HitManager.Instance.SendMessage ("Hit", messages);
		} catch {
		} finally {
			
		}

	}
}

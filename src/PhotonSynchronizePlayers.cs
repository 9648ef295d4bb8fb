/*
 * Replicates a ragdoll's body-part poses over Photon. On the writing side, players 0 and 1 send a
 * sequence id, the seconds since their previous send, and every rigidbody's position and angle.
 * Readers with player id above 1 queue each snapshot with its arrival time. On non-owned views,
 * Update replays the queue by interpolating each part from the previous snapshot to the current
 * one over the current snapshot's delay. accDelay accumulates playback lag so a queued snapshot
 * can be skipped to catch up. Sender and receiver must walk partsRigidbodies in the same order and
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class PhotonSynchronizePlayers : Photon.MonoBehaviour {
	private ArrayList partsRigidbodies = new ArrayList();
	private ArrayList partsColliders = new ArrayList();

	/// <summary>
	/// Stays true until the first queued snapshot is taken, after which playback advances by
	/// delays.
	/// </summary>
	private bool receivedFirst = true;
	private bool waitingForFirst = true;
	private float receivedFirstTime;
	private float lastUsedPositionTime;

	private TimeQueueRagdollPositionItem ragdollPosition;
	private TimeQueueRagdollPositionItem lastRagdollPosition;
	private Queue<TimeQueueRagdollPositionItem> ragdollPositions = new Queue<TimeQueueRagdollPositionItem>();
	private float accDelay = 0;

	private float lastSentTime;
	private float syncDelay;
	private float syncTime;
	private int lastReceivedId;
	private int id;
	
	// Use this for initialization
	void Start () 
	{
		partsRigidbodies = new ArrayList (this.gameObject.GetComponentsInChildren<Rigidbody2D> ());
		partsColliders = new ArrayList (this.gameObject.GetComponentsInChildren<Collider2D> ());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!photonView.isMine)
		{
			SyncedMovement();
		}
	}
	
	void SyncedMovement()
	{
		// Time spent on the current target. Divided by syncDelay below, it gives the interpolation
		// fraction.
		syncTime = Time.time - lastUsedPositionTime;
		
		if (receivedFirst) {
			if (ragdollPositions.Count > 0){
				Debug.Log ("sync first "+(Time.time - receivedFirstTime));
			}
			if (ragdollPositions.Count > 0) {
				ragdollPosition = ragdollPositions.Dequeue ();
				lastRagdollPosition = ragdollPosition;
				lastUsedPositionTime = Time.time;
				syncDelay = ragdollPosition.Delay;
				receivedFirst = false;

				Debug.Log ("sync second "+(Time.time - receivedFirstTime));
			}

		} else {
			if (ragdollPositions.Count == 0 && ragdollPosition.Delay <= Time.time - lastUsedPositionTime){
				Debug.Log ("no position");
			}

			// Moves to the next snapshot once the current one's delay has elapsed.
			if (ragdollPositions.Count > 0 && ragdollPosition.Delay <= Time.time - lastUsedPositionTime){
				lastRagdollPosition = ragdollPosition;
				ragdollPosition = ragdollPositions.Dequeue ();

				// Adds the time the new snapshot waited beyond its delay, plus this frame's
				// overshoot, both measured with its delay. Example: now 10.0, Received 9.8, Delay
				// 0.1 and lastUsedPositionTime 9.85 give 0.1+0.05 = 0.15.
				accDelay += Time.time - ragdollPosition.Received - ragdollPosition.Delay + (Time.time - lastUsedPositionTime - ragdollPosition.Delay);

				float accDelayBefore = Time.time - ragdollPosition.Received;
				float newDelay = ragdollPosition.Delay;

				// If the lag covers the next snapshot's delay, that snapshot is taken too and its
				// delay is paid off. At most one is skipped per frame.
				if (ragdollPositions.Count > 0 && ragdollPositions.Peek().Delay <= accDelay){
					ragdollPosition = ragdollPositions.Dequeue ();
					accDelay -= ragdollPosition.Delay;
					Debug.Log ("more positions");
				}

				lastUsedPositionTime = Time.time;
				syncDelay = ragdollPosition.Delay;
				
				if (GameController.Instance.Player.PlayerId > 1){
					Debug.Log ("sync"+ragdollPositions.Count+" "+accDelay+" "+accDelayBefore+" "+newDelay+" "+(Time.time - lastUsedPositionTime - ragdollPosition.Delay));
				}
				Debug.Log ("sync good");
			}
		}
		
		if (ragdollPosition == null){
			return;
		}

		int count=0;
		// The fraction uses syncTime from before this frame's advance. Parts move only while it is
		// below 1 and otherwise keep their last pose.
		float transition = syncTime / syncDelay;
		foreach (Rigidbody2D part in partsRigidbodies) {
			if (transition < 1){
				// All-zero entries are unfilled slots, so that part's position or rotation is left
				// alone.
				if (!ragdollPosition.Positions[count].Equals(new Vector3())){
					part.transform.position = Vector3.Lerp(lastRagdollPosition.Positions[count], ragdollPosition.Positions[count], transition);
				}
				if (!ragdollPosition.Quaternions[count].Equals(new Quaternion())){
					part.transform.rotation = Quaternion.Lerp(lastRagdollPosition.Quaternions[count], ragdollPosition.Quaternions[count], transition);
				}
			}
			count++;
		}
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if(stream.isWriting)
		{
			// id increases on every write, even when the player returns without sending.
			id ++;
			
			if (GameController.Instance.Player.PlayerId > 1) {
				return;
			}

			stream.SendNext(id);
			// Delay sent is the seconds since this object's previous send.
			stream.SendNext(Time.time - lastSentTime);

			foreach (Rigidbody2D part in partsRigidbodies) {
				stream.SendNext (part.position);
				// Each part sends a Vector2 position and a float angle in degrees, and the reader
				// casts them back in that order.
				stream.SendNext (part.rotation);
			}
			
			lastSentTime =  Time.time;
		}
		else
		{
			if (GameController.Instance.Player.PlayerId <= 1) {
				return;
			}

			// Fixed at ten slots, so the ragdoll must have at most ten rigidbodies.
			Vector3[] receivedPositions = new Vector3[10];
			Quaternion[] receivedQuaternions = new Quaternion[10];

			int i=0;
			int receivedId = (int)stream.ReceiveNext();
			float delay = (float)stream.ReceiveNext();
			foreach (Rigidbody2D part in partsRigidbodies) {
				Vector2 position = Vector2.zero;
				float angle = 0;
				
				position = (Vector2)stream.ReceiveNext();
				angle = (float)stream.ReceiveNext();

				receivedPositions[i] = new Vector3(position.x, position.y, 9f);
				
				// An angle of exactly 0 keeps the part's current rotation instead.
				if (angle != 0){
					receivedQuaternions[i] = Quaternion.Euler(new Vector3(0, 0, angle));
				} else {
					receivedQuaternions[i] = part.transform.rotation;
				}
				i++;
			}
			
			// The next id is queued with its delay. A gap scales the delay by the id difference,
			// so id 5 after 2 at 0.05 s becomes 0.15 s. Repeated or older ids are not queued.
			if (receivedId - lastReceivedId == 1) {
				ragdollPositions.Enqueue (new TimeQueueRagdollPositionItem(receivedId, Time.time, delay, receivedPositions, receivedQuaternions));
			} else {
				if (receivedId - lastReceivedId > 1) {
					ragdollPositions.Enqueue(new TimeQueueRagdollPositionItem(receivedId, Time.time, delay * (receivedId - lastReceivedId), receivedPositions, receivedQuaternions));
				}
			}
			lastReceivedId = receivedId;
			
			
			
			if (waitingForFirst){
				receivedFirstTime = Time.time;
				waitingForFirst = false;
			}
		}
	}
}

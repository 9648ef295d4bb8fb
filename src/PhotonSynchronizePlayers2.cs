/*
 * Uses the same Photon snapshot protocol and interpolation as the other ragdoll synchronizer, with
 * different playback and queuing rules. Playback advances once the next queued snapshot's delay
 * has passed since the last advance. A catch-up skip adds the skipped snapshot's delay to
 * syncDelay, so interpolation spans both. On receive, a snapshot is queued if the previous arrival
 * was not queued, or if its id advanced and it came soon enough after the previous one. A late
 * arrival is dropped, and the one after it is then queued unconditionally.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

public class PhotonSynchronizePlayers2 : Photon.MonoBehaviour {
	private ArrayList partsRigidbodies = new ArrayList();
	private ArrayList partsColliders = new ArrayList();

	private bool receivedFirst = true;
	private bool waitingForFirst = true;
	private float receivedFirstTime;
	private float lastUsedPositionTime;

	private TimeQueueRagdollPositionItem ragdollPosition;
	private TimeQueueRagdollPositionItem lastRagdollPosition;
	private Queue<TimeQueueRagdollPositionItem> ragdollPositions = new Queue<TimeQueueRagdollPositionItem>();
	private float accDelay = 0;

	private float lastSentTime;
	/// <summary>
	/// Describe the previous arrival for the timing check. A null lastReceivedRagdollPos means that
	/// arrival was not queued.
	/// </summary>
	private float lastReceivedTime;
	private float syncDelay;
	private float syncTime;
	private int lastReceivedId;
	private TimeQueueRagdollPositionItem lastReceivedRagdollPos;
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

			// The head of the queue carries the gap before it was sent, so it is taken once that
			// much time has passed.
			if (ragdollPositions.Count > 0 && ragdollPositions.Peek().Delay <= Time.time - lastUsedPositionTime){
				lastRagdollPosition = ragdollPosition;
				ragdollPosition = ragdollPositions.Dequeue ();

				// Adds the queue wait beyond the delay plus this frame's overshoot. For example,
				// now 10.0, Received 9.8, Delay 0.1 and lastUsedPositionTime 9.85 give 0.15.
				accDelay += Time.time - ragdollPosition.Received - ragdollPosition.Delay + (Time.time - lastUsedPositionTime - ragdollPosition.Delay);
				syncDelay = ragdollPosition.Delay;

				if (ragdollPositions.Count > 0 && ragdollPositions.Peek().Delay <= accDelay){
					ragdollPosition = ragdollPositions.Dequeue ();
					accDelay -= ragdollPosition.Delay;
					Debug.Log ("more positions");
					// Interpolation covers both snapshots, for example 0.1+0.1 = 0.2 s.
					syncDelay += ragdollPosition.Delay;
				}

				lastUsedPositionTime = Time.time;
			}
		}
		
		if (ragdollPosition == null){
			return;
		}

		int count=0;
		// Parts move only while the fraction is below 1. All-zero slots are skipped.
		float transition = syncTime / syncDelay;
		foreach (Rigidbody2D part in partsRigidbodies) {
			if (transition < 1){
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
			// Increments on every write, including writes that return without sending.
			id ++;
			
			if (GameController.Instance.Player.PlayerId > 1) {
				return;
			}

			stream.SendNext(id);
			stream.SendNext(Time.time - lastSentTime);

			foreach (Rigidbody2D part in partsRigidbodies) {
				stream.SendNext (part.position);
				stream.SendNext (part.rotation);
			}
			
			lastSentTime =  Time.time;
		}
		else
		{
			if (GameController.Instance.Player.PlayerId <= 1) {
				return;
			}

			// Ten slots, so at most ten rigidbodies.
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
				
				// An angle of exactly 0 keeps the current rotation.
				if (angle != 0){
					receivedQuaternions[i] = Quaternion.Euler(new Vector3(0, 0, angle));
				} else {
					receivedQuaternions[i] = part.transform.rotation;
				}
				i++;
			}
			
			TimeQueueRagdollPositionItem newRagdollPos = null;
			// Queued as the start of a new run with its own unscaled delay.
			if (lastReceivedRagdollPos == null) {
				newRagdollPos = new TimeQueueRagdollPositionItem(receivedId, Time.time, delay, receivedPositions, receivedQuaternions);
				ragdollPositions.Enqueue (newRagdollPos);
			}
			int diff = receivedId - lastReceivedId;
			// Accepted if the id advanced and it arrived within half the previous delay plus diff
			// delays. With a previous delay of 0.1 and diff 2, the limit is 0.05+0.2 = 0.25 s.
			if (diff >= 1 && lastReceivedRagdollPos != null && (Time.time - lastReceivedTime) < lastReceivedRagdollPos.Delay *0.5 + lastReceivedRagdollPos.Delay * diff){

				newRagdollPos = new TimeQueueRagdollPositionItem(receivedId, Time.time, delay * diff, receivedPositions, receivedQuaternions);
				ragdollPositions.Enqueue (newRagdollPos);
			}
			lastReceivedId = receivedId;
			lastReceivedTime = Time.time;
			// Becomes null when this arrival was rejected or started a run, which changes how the
			// next arrival is treated.
			lastReceivedRagdollPos = newRagdollPos;

			
			if (waitingForFirst){
				receivedFirstTime = Time.time;
				waitingForFirst = false;
			}
		}
	}
}

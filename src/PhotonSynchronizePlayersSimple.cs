/*
 * Replicates ragdoll poses over Photon without a queue. The owner writes each rigidbody's position
 * and angle. A reader stores each part's current pose as the start and the received pose as the
 * end. Update interpolates between them over the interval measured between the last two arrivals.
 */
using UnityEngine;
using System;
using System.Collections;

public class PhotonSynchronizePlayersSimple : Photon.MonoBehaviour {
	ArrayList partsRigidbodies = new ArrayList();
	ArrayList partsColliders = new ArrayList();


	float lastSynchronizationTime = 0;
	float syncDelay = 0;
	float syncTime = 0;

	Vector3[] syncStartPosition = new Vector3[10];
	Vector3[] syncEndPosition = new Vector3[10];
	Quaternion[] syncStartQuaternion = new Quaternion[10];
	Quaternion[] syncEndQuaternion = new Quaternion[10];
	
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
		// Nothing moves before the first snapshot arrives.
		if (lastSynchronizationTime == 0){
			return;
		}
		syncTime += Time.deltaTime;
		
		int i=0;

		foreach (Rigidbody2D part in partsRigidbodies) {
			// Example: with arrivals 0.1 s apart, 0.05 s after the latest one each part is
			// halfway.
			float transition = syncTime / syncDelay;

			if (transition < 1){
				if (!syncEndPosition[i].Equals(new Vector3())){
					part.transform.position = Vector3.Lerp(syncStartPosition[i], syncEndPosition[i], transition);
				}
				if (!syncEndQuaternion[i].Equals(new Quaternion())){
					part.transform.rotation = Quaternion.Lerp(syncStartQuaternion[i], syncEndQuaternion[i], transition);
				}
			} else {
				// Once the interval has passed, parts snap to the received pose.
				part.transform.position = syncEndPosition[i];
				part.transform.rotation = syncEndQuaternion[i];
			}

			i++;
		}
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if(stream.isWriting)
		{
			if (!photonView.isMine) {
				return;
			}
			foreach (Rigidbody2D part in partsRigidbodies) {
				stream.SendNext (part.position);
				stream.SendNext (part.rotation);
			}
			
		}
		else
		{

			if (photonView.isMine) {
				return;
			}

			int c=0;
			foreach (Rigidbody2D part in partsRigidbodies) {
				Vector2 position = Vector2.zero;
				float angle = 0;
				
				position = (Vector2)stream.ReceiveNext();
				angle = (float)stream.ReceiveNext();

				// Starting from the current pose keeps motion continuous when a new snapshot
				// interrupts an unfinished interpolation.
				syncStartPosition[c] = part.transform.position;
				syncEndPosition[c] = new Vector3(position.x, position.y, 9f);

				syncStartQuaternion[c] = part.transform.rotation;
				if (angle != 0){
					syncEndQuaternion[c] = Quaternion.Euler(new Vector3(0, 0, angle));
				} else {
					syncEndQuaternion[c] = part.transform.rotation;
				}
				c++;
			}
			syncTime = 0;
			// The first interval is measured from time zero, because lastSynchronizationTime
			// starts at 0.
			syncDelay = Time.time - lastSynchronizationTime;
			lastSynchronizationTime = Time.time;
		}
	}
}

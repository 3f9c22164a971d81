/*
 * Keeps a camera circling a pivot. Each late frame the pivot turns toward the target and matches
 * its height, and the camera sits along its local z at the target's distance plus
 * distanceFromCenter, looking just above the target. Three coroutines ease distance, look-ahead
 * and position toward arena or boss settings, or back to the saved starting values, over five
 * seconds. Pausing stops the follow.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CameraControllerCircle : MonoBehaviour {
	public Transform cameraPivot;
	public Transform target;
	public float distanceFromCenter = 75;
	public float lookAhead = 0.1f;
	public float orgDistanceFromCenter;
	public float orgLookAhead;
	public Vector3 orgPosition;
	public float orgDamping;
	public float damping = 6;
	public bool isPaused;

	// Use this for initialization
	public virtual void Start (){
		// These starting values are what arenaCameraInactive later eases back to; damping is set
		// back at once.
		orgDamping = damping;
		orgDistanceFromCenter = distanceFromCenter;
		orgLookAhead = lookAhead;
		orgPosition = transform.position;
	}
	
	// Update is called once per frame
	public virtual void LateUpdate () {

		if(!target || isPaused)
			return;
		
		//get rotation between the next point and pivot
		
		var targetPos = target.position;
		var rotation = Quaternion.LookRotation(targetPos - cameraPivot.position);
		
		//lerp rotation deltatime to prevent jitter;
		cameraPivot.rotation = Quaternion.Slerp(cameraPivot.rotation, rotation, Time.deltaTime*damping);
		
		//change y position based on player.y
		
		var pivotPos = cameraPivot.position;
		// Keeps the pivot level with the target, so the offset below is horizontal.
		pivotPos.y = target.position.y;
		cameraPivot.position = pivotPos;
		
		var offset = target.position - cameraPivot.position;
		var distance = offset.magnitude;
		
		// Always look at the target
		var dirFlat = target.position;
		dirFlat.y += lookAhead;
		transform.LookAt( dirFlat);
		// Example: a target 10 units from the pivot with distanceFromCenter 75 puts the camera at
		// local z 85.
		var newLocalDis = distance + distanceFromCenter;
		var localPos = transform.localPosition;
		localPos.z = newLocalDis;
		transform.localPosition = localPos;
		

	}

	public virtual void pause() {
		isPaused = true;
	}

	public virtual void unPause(){
		isPaused = false;
	}
	
	public virtual IEnumerator shake(){
		transform.parent.animation.Play("cameraShaker2");
		// The shake animation plays on the parent, but the wait uses this object's default clip
		// length.
		yield return new WaitForSeconds(animation.clip.length);
	}
	
	public virtual IEnumerator arenaCameraActive(){
		
		damping = 1;
		
		var newposition = transform.position;
		newposition.y = 8;
		
		float newLookAhead = 0.75f;
		float newDistanceFromCenter = 38;
		
		
		float i = 0;
		// Lerping by deltaTime closes a fraction of the remaining gap each frame, roughly 1/60 at
		// 60 fps. Values ease toward the goal and may not reach it by the time the five-second
		// loop ends.
		while(i < 5){
			i += Time.deltaTime;
			distanceFromCenter = Mathf.Lerp(distanceFromCenter,newDistanceFromCenter,Time.deltaTime);
			lookAhead = Mathf.Lerp(lookAhead,newLookAhead,Time.deltaTime);
			transform.position = Vector3.Lerp(transform.position,newposition,Time.deltaTime);
			yield return null;
		}
	}
	
	public virtual IEnumerator arenaCameraInactive(){
		
		damping = orgDamping;
		
		var newposition = orgPosition;
		
		var newLookAhead = orgLookAhead;
		var newDistanceFromCenter = orgDistanceFromCenter;
		
		float i = 0;
		while(i < 5){
			i += Time.deltaTime;
			distanceFromCenter = Mathf.Lerp(distanceFromCenter,newDistanceFromCenter,Time.deltaTime);
			lookAhead = Mathf.Lerp(lookAhead,newLookAhead,Time.deltaTime);
			transform.position = Vector3.Lerp(transform.position,newposition,Time.deltaTime);
			yield return null;
		}
	}

	public virtual IEnumerator arenaCameraBoss(){
		// Unlike the other two, this works in local position and leaves damping unchanged.
		var newposition = transform.localPosition;
		newposition.y = 13;
		float newLookAhead = 5;
		float newDistanceFromCenter = 42;
		float i = 0;
		while(i < 5){
			i += Time.deltaTime;
			distanceFromCenter = Mathf.Lerp(distanceFromCenter,newDistanceFromCenter,Time.deltaTime);
			lookAhead = Mathf.Lerp(lookAhead,newLookAhead,Time.deltaTime);
			transform.localPosition = Vector3.Lerp(transform.localPosition,newposition,Time.deltaTime);
			yield return null;
		}
	}

}

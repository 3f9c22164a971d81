/*
 * Drives a camera that trails a target in LateUpdate, keeping it offset from the target by
 * distanceX, distanceY and distanceZ. Start seeds those offsets from the camera's own starting
 * position. The offsets and the lock and follow flags are shared state. Coroutines and plain
 * methods called from trigger objects rewrite them, and LateUpdate applies whatever they hold on
 * its next pass. Paired IN and OUT coroutines use animationIn and animationOut, so starting one
 * makes a running opposite one stop on its next step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraControllerMain : MonoBehaviour
{
	/// <summary>
	/// When set, LateUpdate leaves that axis of the camera untouched, so coroutines can move it
	/// directly.
	/// </summary>
	public bool lockY;
	public bool lockZ;
	public bool lookAt;
	/// <summary>
	/// Enables X tracking; the trigger2 and trigger3 methods toggle it to freeze the camera
	/// horizontally.
	/// </summary>
	public bool follow = true;
	
	public bool isLocked;
	/// <summary>
	/// Start copies the camera's world position here, so with a camera starting at x 3 and a target
	/// at x 5 the first frame puts the camera at x 8.
	/// </summary>
	public float distanceX;
	public float distanceY;
	public float distanceZ;
	/// <summary>
	/// Offsets restored by iceMountianContinueCamera; zero until setCameraContinuePosition saves
	/// with a nonzero distanceX.
	/// </summary>
	Vector3 continuePosition;
	
	/// <summary>
	/// Z tracks only while the target's z is greater than this.
	/// </summary>
	public float minZ;
	
	public Transform target;
	
	public bool isPaused;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	float currentHeight;
	
	/// <summary>
	/// Cancellation flags for the paired IN and OUT coroutines; each coroutine clears the other's
	/// flag before easing.
	/// </summary>
	bool animationIn = true, animationOut = true;
	
	public virtual void Start()
	{
		
		distanceX = transform.position.x;
		distanceY = transform.position.y;
		distanceZ = transform.position.z;
		
		// A locked camera gets a floor of -100, so Z tracks for any target z above that.
		if(isLocked)
			minZ = -100;
	}
	
	public virtual void LateUpdate()
	{
		// Early out if we don't have a target
		if (!target || isPaused) return;
		
		// X snaps to the target with no damping.
		if(follow){
			var x = target.position.x + distanceX;
			var position = transform.position;
			position.x = x;
			transform.position = position;
		}
		
		// When lockZ is set or the target is at or behind minZ, the camera keeps its last z
		// instead of tracking.
		if(!lockZ)
		if(target.position.z > minZ)
		{
			var z = target.position.z + distanceZ;
			var position = transform.position;
			position.z = z;
			transform.position = position;
		}
		
		if(!lockY)
		{
			var h = target.position.y + distanceY;
			
			// Reads the camera's real height each frame, so moves made by coroutines are honoured;
			// with heightDamping 2 at 60 fps each frame closes about 1/30 of the gap.
			currentHeight = transform.position.y;
			currentHeight = Mathf.Lerp (currentHeight, h, heightDamping * Time.deltaTime);
			
			var y = currentHeight;
			var position = transform.position;
			position.y = y;
			transform.position = position;
		}
		
		// Runs last so it aims from the position set this frame.
		if (lookAt) transform.LookAt(target);
		
	}
	
	
	public virtual void pause()
	{
		isPaused = true;
	}
	
	public virtual void unPause()
	{
		isPaused = false;
	}
	
	public virtual IEnumerator shake()
	{
		yield break;
	}
	
	/// <summary>
	/// Lerp by Time.deltaTime closes a small share of the gap each frame, so after about four
	/// seconds roughly 98 percent of the way to pitch 33, y 20 and z -30 is covered.
	/// </summary>
	public virtual IEnumerator arenaOpenIce()
	{
		lockZ = false;
		lockY = false;
		minZ = -11;
		float i = 0;
		while (i < 4){
			i += Time.deltaTime;
			
			var targetRotation = Quaternion.Euler(33,0,0);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);	
			distanceY = Mathf.Lerp( distanceY, 20, Time.deltaTime );
			distanceZ = Mathf.Lerp(distanceZ, -30, Time.deltaTime);
			yield return null;
		}
	}
	
	public virtual IEnumerator arenaWin()
	{
		yield break;
		
	}
	
	/// <summary>
	/// Moves the camera itself toward y 18, z -26 while easing the offsets; with the locks cleared,
	/// LateUpdate also keeps rewriting y and z from the offsets.
	/// </summary>
	public virtual IEnumerator arenaIceBerg()
	{
		lockZ = false;
		lockY = false;
		var newposition = transform.position;
		newposition.y = 18;
		newposition.z = -26;
		minZ = -18;
		
		float i = 0;
		while (i < 4){
			i += Time.deltaTime;
			
			var targetRotation = Quaternion.Euler(33,0,0);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);	
			transform.position = Vector3.Lerp(transform.position, newposition, Time.deltaTime);
			distanceZ = Mathf.Lerp(distanceZ, -26, Time.deltaTime);
			distanceY = Mathf.Lerp( distanceY, 20, Time.deltaTime );
			yield return null;
		}
	}
	
	/// <summary>
	/// Locks Y and Z so LateUpdate stops overwriting them, then glides toward y 25, z -30 for five
	/// seconds while looking at the target.
	/// </summary>
	public virtual IEnumerator arenaBrokenIce()
	{
		lookAt = true;
		minZ = -100;
		lockZ = true;
		lockY = true;
		
		var newposition = transform.position;
		newposition.z = -30;
		newposition.y = 25;
	
		float i = 0;
		while (i < 5){
			i += Time.deltaTime;
			transform.position = Vector3.Lerp(transform.position, newposition, Time.deltaTime);
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Here newposition only supplies goal values for the offsets; the camera is never moved to it
	/// directly.
	/// </summary>
	public virtual IEnumerator arenaCave()
	{
		lockY = false;
		lockZ = false;
		var newposition = transform.position;
		newposition.z = -19;
		newposition.y = 9;
		float i = 0;
		while (i < 5){
			i += Time.deltaTime;
			distanceY = Mathf.Lerp( distanceY, newposition.y, Time.deltaTime );
			distanceZ = Mathf.Lerp( distanceZ, newposition.z, Time.deltaTime );
			yield return null;
		}
		
	}
	
	//COME INTO WORLD
	public virtual IEnumerator iceMountionTrigger1IN()
	{
		animationIn = true;
		animationOut = false;
		yield return null;
		float i = 0;
		float t = 0.0f;
		float seconds = 3;
		
		// t climbs to 1 over three seconds, and SmoothStep starts from the current offset, so
		// easing compounds; the last pass has t at least 1 and lands exactly on 28, 10, 0.
		while (i < seconds && animationIn){
			i += Time.deltaTime;
			t += Time.deltaTime / seconds;
			
			distanceX = Mathf.SmoothStep( distanceX, 28, t );
			distanceY = Mathf.SmoothStep( distanceY, 10, t );
			distanceZ = Mathf.SmoothStep( distanceZ, 0, t );
			yield return null;
		}
	}
	
	/// <summary>
	/// Restores the saved offsets and resumes X follow; nothing happens while continuePosition.x is
	/// 0.
	/// </summary>
	public virtual void iceMountianContinueCamera()
	{
		if(continuePosition.x != 0){
			distanceX = continuePosition.x;
			distanceY = continuePosition.y;
			distanceZ = continuePosition.z;
		
			follow = true;	
		}
	}
	public virtual void setCameraContinuePosition()
	{
		// Called by CheckPoint on player entry; a zero distanceX leaves the previous save in
		// place.
		if(distanceX != 0)
			continuePosition = new Vector3( distanceX, distanceY, distanceZ );
	}
	
	//GO OUT OF WORLD
	public virtual IEnumerator iceMountianTrigger1OUT()
	{
		animationIn = false;
		animationOut = true;
		yield return null;
		float i = 0;
		float t = 0.0f;
		float seconds = 3;
		
		while (i < seconds && animationOut){
			i += Time.deltaTime;
			t += Time.deltaTime / seconds;
		
		
			distanceX = Mathf.SmoothStep( distanceX, 12, t );
			distanceY = Mathf.SmoothStep( distanceY, 10, t );
			distanceZ = Mathf.SmoothStep( distanceZ, 21, t );
			yield return null;
		}
		
	}

	public virtual void iceMountianTrigger2IN()
	{
		follow = false;
		
	}
	public virtual void iceMountianTrigger2OUT()
	{
		follow = true;
	}
	
	public virtual void iceMountianTrigger3IN()
	{
		follow = true;
		
	}
	public virtual void iceMountianTrigger3OUT()
	{
		follow = false;
	}
	
	/// <summary>
	/// Same pattern as iceMountionTrigger1IN, with goals 19, 50, 0.
	/// </summary>
	public virtual IEnumerator iceMountionTrigger4IN()
	{
		animationIn = true;
		animationOut = false;
		yield return null;
		float i = 0;
		float t = 0.0f;
		float seconds = 3;
		
		while (i < seconds && animationIn){
			i += Time.deltaTime;
			t += Time.deltaTime / seconds;
		
			distanceX = Mathf.SmoothStep( distanceX, 19, t );
			distanceY = Mathf.SmoothStep( distanceY, 50, t );
			distanceZ = Mathf.SmoothStep( distanceZ, 0, t );
			yield return null;
		}
	}
	
	/// <summary>
	/// Same pattern as iceMountianTrigger1OUT, with goals 25, 9, 0.
	/// </summary>
	public virtual IEnumerator iceMountianTrigger4OUT()
	{
		animationIn = false;
		animationOut = true;
		yield return null;
		float i = 0;
		float t = 0.0f;
		float seconds = 3;
		
		while (i < seconds && animationOut){
			i += Time.deltaTime;
			t += Time.deltaTime / seconds;
		
			distanceX = Mathf.SmoothStep( distanceX, 25, t );
			distanceY = Mathf.SmoothStep( distanceY, 9, t );
			distanceZ = Mathf.SmoothStep( distanceZ, 0, t );
			yield return null;
		}
		
	}
}

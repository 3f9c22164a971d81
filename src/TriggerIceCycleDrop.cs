/*
 * Once the player enters this trigger, waits half a second, then drops each stalactite in array
 * order, restarting the rumble clip for every drop and pausing a random 0 to 0.5 seconds between
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerIceCycleDrop : MonoBehaviour {
	public StalagtiteFalling[] iceStalactites;
	public AudioClip rumbleSound;
	public bool isActive;
	
	public TriggerIceCycleDrop(){
		isActive = true;
	}
	
	public virtual IEnumerator OnTriggerEnter(Collider other) {
		if(!isActive) yield break;
		
		if(other.gameObject.tag == "Player"){
			// Cleared before the delay, so entering again during the wait starts no second
			// sequence.
			isActive = false;
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(dropStalagtites());
		}
	}
	
	public virtual IEnumerator dropStalagtites(){
		for(int i = 0; i<iceStalactites.Length; i++){
			audio.clip = rumbleSound;
			audio.Play();
			iceStalactites[i].StartCoroutine(iceStalactites[i].fall());
			yield return new WaitForSeconds(Random.Range(0, 0.5f));
		}
	}
	public virtual void Main() {
	}
}

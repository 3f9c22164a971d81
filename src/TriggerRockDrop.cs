/*
 * When the player enters this trigger, calls drop on each assigned rock in array order, pausing a
 * random 0 to 0.5 seconds between rocks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerRockDrop : MonoBehaviour {

	public RollingRock[] rocks;
	public bool isActive;
	
	public TriggerRockDrop(){
		isActive = true;
	}

	public virtual void OnTriggerEnter (Collider other) {
		if(!isActive) return;
		
		if(other.gameObject.tag == "Player") StartCoroutine(dropRocks());
	}
	
	public virtual IEnumerator dropRocks(){
		for(int i = 0; i<rocks.Length; i++){
			rocks[i].drop();
			yield return new WaitForSeconds(Random.Range(0, 0.5f));
		} 
	}
	public virtual void Main() {
	}
}

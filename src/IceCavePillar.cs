/*
 * Carries a player who stands in its trigger and plays a fall sound once while the player is
 * aboard. It plays a hit sound when it touches anything tagged ground.
 */
using UnityEngine;

public class IceCavePillar : MonoBehaviour {

	public  AudioClip fallSound;
	public  AudioClip hitSound;
	
	
	public IceCavePillar  (){
	}
	
	public void OnTriggerEnter ( Collider other ) {
	
		if ( other.gameObject.tag == "Player" ) {
				// Parenting makes the player move with the pillar; OnTriggerExit clears it again.
				other.gameObject.transform.parent = transform;
				if ( !audio.isPlaying ) {
					audio.clip = fallSound;
					audio.Play();
					
				}
		}
		
		if ( other.gameObject.tag == "ground" ) {
			audio.clip = hitSound;
			audio.Play();
		}
		
	}
	public void OnTriggerExit ( Collider other ) {
		if ( other.gameObject.tag == "Player" )
			other.gameObject.transform.parent = null;
	}
		

	}

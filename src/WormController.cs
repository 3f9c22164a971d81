/*
 * Makes a worm pop out and back in when the player enters its trigger, and blocks new attacks for
 * two seconds after a hit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WormController : MonoBehaviour{
	
	public Color[] colors = new Color[2];
	public GameObject mesh;
	public AudioClip hitSound;
	bool canAttack = true;
	
	
	public virtual void  Update (){
		
	}
	
	
	public virtual void  OnTriggerEnter ( Collider other   ){
		if(other.gameObject.tag == "Player" && canAttack)
		{
			StartCoroutine(Attack());
		}
	}
	
	
	public virtual IEnumerator  Attack (){
		animation["worm-out"].speed = 1;
		animation.Play("worm-out");
		yield return new WaitForSeconds (1);
		// Negative speed plays the same clip backwards, retracting the worm one second after it
		// came out.
		animation["worm-out"].speed = -1;
		animation.Play("worm-out");
	}
	
	
	public virtual void  applyDamage ( int amount   ){
		StartCoroutine(Hit());
	}
	
	
	public virtual IEnumerator  Hit (){
		if(animation["worm-out"].speed == 1)
		{
			animation["worm-out"].speed = -1;
		}
		audio.clip = hitSound;
		audio.Play();
		// OnTriggerEnter ignores the player during this two-second window.
		canAttack = false;
		yield return new WaitForSeconds (2);
		canAttack = true;
	}
}

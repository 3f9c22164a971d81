/*
 * Sends the player ApplyDamage with 5 to 9 points and plays this object's audio on each collision.
 */
using UnityEngine;

[System.Serializable]
public class WormChomp : MonoBehaviour{
	
	
	public virtual void  OnCollisionEnter ( Collision other   ){
		
		if(other.gameObject.tag == "Player")
		{
			other.gameObject.SendMessage("ApplyDamage", Random.Range(5,10));
			audio.Play();
		}
	}
}

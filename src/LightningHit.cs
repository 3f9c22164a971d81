/*
 * Moves a damage trigger toward the player while a lightning attack runs, and sends ApplyDamage 10
 * to the player every frame it stays inside.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LightningHit : MonoBehaviour
{
	public	GameObject	player;
	public	float	damping		= 2;
	private	bool	isHitting	= false;
	private	bool	isAttacking	= false;
	
	public	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
			StartCoroutine(applyDamage());
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Player")
			isHitting = false;
	}
	
	public IEnumerator applyDamage () 
	{
		isHitting = true;
		while(isHitting && isAttacking)
		{
			player.SendMessage("ApplyDamage", 10);		// deal 10 health hits
			yield return null;
		}
	}
	
	public IEnumerator follow ()
	{
		isAttacking = true;
		while(isAttacking)
		{
			// Lerping by deltaTime * damping closes a share of the remaining gap each frame, so
			// the trigger trails the player instead of snapping onto them.
			transform.position = Vector3.Lerp(transform.position, player.transform.position, Time.deltaTime * damping);
			yield return null;
		}
	}

	public void stop () {
		isAttacking = false;
		transform.localPosition = new Vector3(0,0,0);
	}
}

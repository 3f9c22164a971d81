/*
 * Runs the break-apart sequence for an object when it takes damage. Any damage starts the destroy
 * coroutine, which runs only once per object. It turns off collision, plays the optional sound,
 * hides the base model, throws four fading fragments, drops a pickup chosen by itemType, and
 * removes the object one second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Destructable : MonoBehaviour {
	
	public InventoryItem itemType;
	
	public GameObject 	@base;
	public GameObject 	frag;
	public GameObject 	health;
	public GameObject	coin20;
	public GameObject	PUgloves;
	public GameObject	PUgoggles;
	public GameObject	PUcape;
	public GameObject	PUshoes;
	
	public int minPower = 2;
	public int maxPower = 5;
	
	public AudioClip destroySound;
	
	private bool isDestroyed = false;
	
	
	/// <summary>
	/// The amount is ignored, so any hit destroys the object.
	/// </summary>
	public virtual void applyDamage(int amount) {
		StartCoroutine(destroy());
	}


	public virtual IEnumerator 	destroy() {
		// A second hit during the one-second wait returns here, so fragments and bonus are spawned
		// only once.
		if(isDestroyed == true) { yield break; }
			isDestroyed = true;
			
			gameObject.GetComponent<Collider>().enabled = false;
			gameObject.tag = "Untagged";
			
			if(destroySound) {
			audio.clip = destroySound;
			audio.Play();
			}
			
			@base.renderer.enabled = false;
			
			StartCoroutine(launchFragments());
			
			addBonus();
			
			// The fragments' fade coroutines run on this component, so they end when this object
			// is destroyed.
			yield return new WaitForSeconds(1);
			Destroy(gameObject);
	}
	
	public virtual IEnumerator 	launchFragments() {
		for ( int i = 0; i < 4; i++ ) {
		
			Vector3 randomItemLocation = transform.position;
			// The int overload excludes its maximum, so each offset is -1 or 0.
			randomItemLocation.x += Random.Range(-1, 1);
			randomItemLocation.z += Random.Range(-1, 1);
			
			Quaternion randomRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
			
			GameObject fragInstance = Instantiate(frag, randomItemLocation, randomRotation) as GameObject;
			
			// The int overload gives 2, 3 or 4 with the defaults. For tossPower 4, sidePower is in
			// [-2, 2] and is applied to both x and z.
			float tossPower = Random.Range(minPower, maxPower);
			float sidePower = Random.Range(-tossPower/2, tossPower / 2);
			
			fragInstance.rigidbody.useGravity = true;
			fragInstance.rigidbody.AddRelativeForce(new Vector3(sidePower, tossPower, sidePower), ForceMode.Impulse);
			
			StartCoroutine(fadeOut(fragInstance));
			// Spreads the four spawns over four frames.
			yield return null;
		}
	}
	
	
	public virtual void 	addBonus() {
			Vector3 itemLocation = transform.position;
			itemLocation.y += 0.55f;
			
		// Item types without a case spawn nothing.
		switch(itemType) {
	
			// ITEMS DE FIN:
			case InventoryItem.HEALTH:
			GameObject hInstance = (GameObject)Instantiate(health, itemLocation, transform.rotation);
			break;
			
			
			case InventoryItem.COIN20:
			GameObject c20Instance = (GameObject)Instantiate(coin20, itemLocation, transform.rotation);
			break;
			
			
			// ITEMS PERMANENTS:
			case InventoryItem.PUGLOVES:
			GameObject glovesInstance = (GameObject)Instantiate(PUgloves, itemLocation, transform.rotation);
			break;
			
			case InventoryItem.PUGOGGLES:
			GameObject gogglesInstance = (GameObject)Instantiate(PUgoggles, itemLocation, transform.rotation);
			break;
			
			case InventoryItem.PUCAPE:
			GameObject capeInstance = (GameObject)Instantiate(PUcape, itemLocation, transform.rotation);
			break;
			
			case InventoryItem.PUSHOES:
			GameObject shoesInstance = (GameObject)Instantiate(PUshoes, itemLocation, transform.rotation);
			break;
		
		}
	}
	
	public virtual IEnumerator		fadeOut(GameObject theObject) {
		Color colorStart = theObject.renderer.material.color;
		Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 0);
		float duration = 0.75f;
		
		for (float t = 0.0f; t < duration; t += Time.deltaTime) {
			// Only alpha changes. At t = 0.375 the alpha is halfway between its start and 0.
			theObject.renderer.material.color = Color.Lerp(colorStart, colorEnd, t/duration);
			yield return null;
		}
		Destroy(theObject);
	}
	
	public virtual void Main () {
	
	}
}

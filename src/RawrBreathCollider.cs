/*
 * Breath hitbox whose grandparent holds the creature's collider, which it ignores, and the
 * BossYetiController, whose rawrBreathHit is called when a Player-tagged collider enters.
 */
using UnityEngine;

public class RawrBreathCollider : MonoBehaviour {
	private BossYetiController parentController;

	void Awake () {
		// ignore collision with the creature itself
		Physics.IgnoreCollision(this.collider, this.transform.parent.transform.parent.collider);
		parentController = this.transform.parent.transform.parent.GetComponent(typeof(BossYetiController)) as BossYetiController;
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Player")
			parentController.rawrBreathHit();
	}

	void Main () {
		
	}
}

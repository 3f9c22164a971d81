/*
 * A trigger on a grandchild of a BossIceHeadController object. It calls that controller's
 * snowBreathHit when a Player-tagged collider enters, and it ignores collisions with the
 * grandparent's collider.
 */
using UnityEngine;

[System.Serializable]
public class SnowBreathCollider : MonoBehaviour {
	
	BossIceHeadController parentController;
	
	public virtual void Awake() {
		Physics.IgnoreCollision(collider, transform.parent.transform.parent.collider);
		parentController = transform.parent.transform.parent.GetComponent(typeof(BossIceHeadController)) as BossIceHeadController;
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player")
			parentController.snowBreathHit();
	}
}

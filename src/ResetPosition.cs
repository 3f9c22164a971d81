/*
 * Saves its local position and rotation in Start. resetPositionRotation restores them, turns off
 * gravity, zeroes and sleeps any rigidbody, stops any animation and turns the collider and
 * renderer back on.
 */
using UnityEngine;

public class ResetPosition : MonoBehaviour {
	private Quaternion defaultRotation;
	private Vector3 defaultPosition;
	
	void Start () {
		defaultRotation = this.transform.localRotation;
		defaultPosition = this.transform.localPosition;
	}
	
	public void resetPositionRotation() {
		this.transform.localRotation = defaultRotation;
		this.transform.localPosition = defaultPosition;
		if(rigidbody) {
			rigidbody.useGravity = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.Sleep();
		}

		if(animation)
			animation.Stop();
		if(collider)
			collider.enabled = true;
		if(renderer)
			renderer.enabled = true;
	}

	void Main () {
		
	}
}

/*
 * Moves a projected shadow with a rock. Normally it copies the rock's position; with doNotFollow
 * it takes x and z from target and only y from the rock. enable and disable turn the Projector on
 * and off.
 */
using UnityEngine;

public class RockShadowFollow : MonoBehaviour {
	public Transform target;
	public Transform rock;
	public bool doNotFollow;
	public Projector projector;
	private float yOffset;
	private float zOffset;

	
	void Awake () {
		yOffset = this.transform.position.y - target.transform.position.y;
		zOffset = this.transform.position.z - target.transform.position.z;
	}
	
	void Update () {
		if (doNotFollow) {
			transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
			transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z);
			transform.position = new Vector3(transform.position.x, rock.position.y, transform.position.z);
		} else
			transform.position = rock.position;
	}
	
	public void enable () {
		projector.enabled = true;
	}
	
	public void disable () {
		projector.enabled = false;
	}

	public Vector3 getPosition () {
		return transform.position;
	}
	
	void Main () {
	}
}

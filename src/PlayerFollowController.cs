using UnityEngine;

/// <summary>
/// Keeps this object at a fixed height and depth from the target, measured once from where both
/// start in the scene.
/// </summary>
public class PlayerFollowController : MonoBehaviour {
	public Transform target;
	public GameObject[] offsetObjects;
	public GameObject[] simpleFollowObjects;
	private float yOffset;
	private float zOffset;
	
	void Awake () {
		// Offsets are read in Awake, so the target must be assigned in the Inspector before the
		// scene loads.
		yOffset = this.transform.position.y - target.transform.position.y;
		zOffset = this.transform.position.z - target.transform.position.z;
	}
	
	void Update () {
		foreach (GameObject follow in offsetObjects) {
			// Position is rebuilt from the target each frame, so the offsets are applied once per
			// frame rather than piling up.
			transform.position = target.position;
			float my = this.transform.position.y + yOffset;
			transform.position = new Vector3(transform.position.x, my, transform.position.z);
			
			float z = transform.localPosition.z + zOffset;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
		
			//rotate with player
			float newY = target.rotation.y;
			transform.rotation = new Quaternion(transform.rotation.x, newY, transform.rotation.z, transform.rotation.w);
		}
		
		foreach (GameObject follow in simpleFollowObjects) {
			transform.position = target.position;
			float my = this.transform.position.y + yOffset;
			transform.position = new Vector3(transform.position.x, my, transform.position.z);
		}
	}
	
	void Main () {
		
	}
}

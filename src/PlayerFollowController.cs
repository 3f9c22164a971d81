using UnityEngine;

/// <summary>
/// Keeps the listed objects at a fixed height and depth from the target, measured once from where
/// this object and the target start in the scene.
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
			follow.transform.position = target.position;
			float y = follow.transform.position.y + yOffset;
			follow.transform.position = new Vector3(follow.transform.position.x, y, follow.transform.position.z);
			
			float z = follow.transform.position.z + zOffset;
			follow.transform.position = new Vector3(follow.transform.position.x, follow.transform.position.y, z);
		
			//rotate with player
			float newY = target.eulerAngles.y;
			follow.transform.rotation = Quaternion.Euler(follow.transform.eulerAngles.x, newY, follow.transform.eulerAngles.z);
		}
		
		foreach (GameObject follow in simpleFollowObjects) {
			follow.transform.position = target.position;
			float y = follow.transform.position.y + yOffset;
			follow.transform.position = new Vector3(follow.transform.position.x, y, follow.transform.position.z);
		}
	}
	
	void Main () {
		
	}
}

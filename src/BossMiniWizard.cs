/*
 * Turns a boss wizard each frame on the horizontal plane relative to the target; die starts the
 * level manager's win coroutine, then destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class BossMiniWizard : MonoBehaviour {
	
	private LvManager LevelScript;
	
	public GameObject target;
	
	public virtual void Start () {
		GameObject LevScriptObject = GameObject.Find("_LEVELMANAGER");
		LevelScript = LevScriptObject.GetComponent("LvManager") as LvManager;
		}
		
		public virtual void Update () {
			Vector3 targetPos = target.transform.position;
			targetPos.y = transform.position.y;
			// Direction runs from target to self, so forward points away from the target.
			Quaternion targetRotation = Quaternion.LookRotation(transform.position - targetPos);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
	}
	
	
	public virtual void die() {
		LevelScript.StartCoroutine(LevelScript.winLevel());
		Destroy(gameObject);
	}
}

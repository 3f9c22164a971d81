/*
 * Drives a boss yeti: start triggers the camera's arena coroutine and a bounce sound repeated
 * every animation clip length, each frame it turns toward an optional target, and die hands the
 * win to the level manager before destroying itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossMiniYeti : MonoBehaviour {
	
	private LvManager LevelScript;
	
	public AudioClip bounceSound;
	
	public GameObject target; //OPTIONAL
	public GameObject mesh;
	
	private CameraControllerMain cameraScript;
	
	
	public virtual void Start () {

	cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
	cameraScript.StartCoroutine(cameraScript.arenaWin());
	
	GameObject LevScriptObject = GameObject.Find("_LEVEL MGR");
	LevelScript = LevScriptObject.GetComponent("LvManager") as LvManager;
	
	StartCoroutine(playSound());
	}
		
		public virtual void Update() {
		// Without a target the yeti keeps its facing.
		if(target) {
			facePlayer();
		}
	}
	
	public virtual void die() {
		// Starting the win coroutine on the level manager lets it outlive this object, whose own
		// coroutines end on Destroy.
		LevelScript.StartCoroutine(LevelScript.winLevel());
		Destroy(gameObject);
		}
	
	public virtual IEnumerator playSound () {
	while (true){
	if(bounceSound) {
	audio.clip = bounceSound;
	audio.Play();
	}
	
	yield return new WaitForSeconds(animation.clip.length);
	}
	}
	
	public virtual void facePlayer () {
		Vector3 targetPos = target.transform.position;
		targetPos.y = transform.position.y;
		Quaternion targetRotation = Quaternion.LookRotation(targetPos - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
	}
	
}

/*
 * Drives a boss snowball: on start it triggers the camera's arena coroutine, plays its hop
 * animation and a looping bounce sound, then each frame turns toward the target; die passes the
 * win to the level manager and removes itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossMiniSnowBall : MonoBehaviour {
	
private LvManager LevelScript;
	
	public AudioClip bounceSound;
	public GameObject target;
	public GameObject mesh;
	
	private CameraControllerMain cameraScript;
	
	public virtual void Start () {
	cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
	cameraScript.StartCoroutine(cameraScript.arenaWin());
	GameObject LevScriptObject = GameObject.Find("_LEVEL MGR");
	LevelScript = LevScriptObject.GetComponent("LvManager") as LvManager;
		mesh.animation.Play("snowball-smallhop");
		StartCoroutine(playSound());
		}
		
	public virtual void Update () {
			Vector3 targetPos = target.transform.position;
			targetPos.y = transform.position.y;
			Quaternion targetRotation = Quaternion.LookRotation(targetPos - transform.position);
			// Slerp by Time.deltaTime covers about 1/60 of the remaining angle per frame at 60
			// fps, giving an eased turn.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
	}
	
	
	public virtual void die() {
		LevelScript.StartCoroutine(LevelScript.winLevel());
		Destroy(gameObject);
	}
	
	public virtual IEnumerator playSound () {
	while (true){
		if(bounceSound) {
		audio.clip = bounceSound;
		audio.Play();
		}
	yield return new WaitForSeconds(mesh.animation.clip.length);
	}
	}
	
	}

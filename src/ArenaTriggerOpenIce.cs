using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the level 1 (open ice) boss fight when the player enters the arena: camera,
/// boss and boss music. It acts only while isActive and disarms itself.
/// </summary>
[System.Serializable]
public class ArenaTriggerOpenIce : MonoBehaviour {
	public bool isActive = true;
	public BossIceHeadController boss;
	private CameraControllerMain cameraScript;
	private LvManager levelManager;

	public void Start () {
		cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
		levelManager = FindObjectOfType(typeof(LvManager)) as LvManager;
	}

	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Player" && isActive) {
			isActive = false;
			cameraScript.StartCoroutine(cameraScript.arenaOpenIce());
			boss.setUp();
			levelManager.playBossMusic();
		}
	}
}

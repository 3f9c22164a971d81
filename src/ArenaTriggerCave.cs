using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the level 4 (ice cave) boss fight when the player enters the arena: camera,
/// boss and boss music. It acts only while isActive and disarms itself. LvManager.playerDied
/// arms it again.
/// </summary>
[System.Serializable]
public class ArenaTriggerCave : MonoBehaviour {
	public bool isActive = true;
	public BossYetiController boss;
	private CameraControllerMain cameraScript;
	private LvManager levelManager;

	public void Start () {
		cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
		levelManager = FindObjectOfType(typeof(LvManager)) as LvManager;
	}

	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Player" && isActive) {
			isActive = false;
			cameraScript.StartCoroutine(cameraScript.arenaCave());
			boss.setupBoss();
			levelManager.playBossMusic();
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Switches the view between the main camera and the mountain camera, for the wizard's death on
/// level 6.
/// </summary>
[System.Serializable]
public class CameraManager : MonoBehaviour {
	public Camera cameraMain;
	public Camera cameraMountian;

	public void fadeToMountain () {
		cameraMountian.enabled = true;
		cameraMain.enabled = false;
	}

	public void fadeToMain () {
		cameraMain.enabled = true;
		cameraMountian.enabled = false;
	}
}

/*
 * A trigger volume runs one camera transition, chosen by triggerNum, when the player enters it. It
 * then hands activation to its coupled partner. Firing disables this trigger and enables the
 * partner, so walking back and forth alternates the IN and OUT steps.
 */
using UnityEngine;

[System.Serializable]
public class CameraTriggerIceMountian : MonoBehaviour
{
	private CameraControllerMain cameraScript;
	public bool isActive = true;
	public CameraTriggerIceMountian coupledTrigger;
	public string triggerNum;
	
	
	public virtual void Awake()
	{
		// Fetched once from the main camera; moveCamera needs it.
		cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
	}
	
	public virtual void OnTriggerEnter( Collider other )
	{
		if(other.collider.tag == "Player" && isActive){
			isActive = false;
			coupledTrigger.isActive = true;
			moveCamera();
		}
	}
	
	public virtual void moveCamera()
	{
		// Unmatched triggerNum values do nothing. Coroutine steps are started on the camera's
		// component, so they run under that component.
		if(triggerNum == "one-in") cameraScript.StartCoroutine_Auto(cameraScript.iceMountionTrigger1IN()); else
		if(triggerNum == "one-out") cameraScript.StartCoroutine_Auto(cameraScript.iceMountianTrigger1OUT()); else
		if(triggerNum == "two-in") cameraScript.iceMountianTrigger2IN(); else
		if(triggerNum == "two-out") cameraScript.iceMountianTrigger2OUT(); else
		if(triggerNum == "three-in") cameraScript.iceMountianTrigger3IN(); else
		if(triggerNum == "three-out") cameraScript.iceMountianTrigger3OUT(); else
		if(triggerNum == "four-in") cameraScript.StartCoroutine_Auto(cameraScript.iceMountionTrigger4IN()); else
		if(triggerNum == "four-out") cameraScript.StartCoroutine_Auto(cameraScript.iceMountianTrigger4OUT());
		
	}
}

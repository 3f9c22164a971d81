/*
 * Tracks the current respawn point through a shared static, seeded from firstPt. On player entry
 * it makes this point active and tells the camera to save its offsets.
 */
using UnityEngine;

[System.Serializable]
public class CheckPoint : MonoBehaviour
{
	/// <summary>
	/// Shared by every CheckPoint; each one's Start resets it to its firstPt.
	/// </summary>
	[System.NonSerialized]
	public static CheckPoint activePoint;
	public CheckPoint firstPt;
	private CameraControllerMain cameraScript;
	public PlayerStatus playerStatus;
	
	
	public virtual void Start()
	{
		cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
		activePoint = firstPt;
		
		if(activePoint == this) BeActive();
		
	}
	
	public virtual void OnTriggerEnter( Collider other )
	{
		if(other.gameObject.tag == "Player")
		{
			if(activePoint != this) BeActive();
			
			// Runs on every player entry, even into the already active point.
			cameraScript.setCameraContinuePosition();
		}
	}
	
	public virtual void BeActive()
	{
		activePoint = this;
	}
	
	public virtual void Main()
	{
		playerStatus = GameObject.FindWithTag("Player").GetComponent(typeof(PlayerStatus)) as PlayerStatus;
	}
}

/*
 * Turns this object each frame toward the main camera, or an assigned one, easing with Slerp at
 * rate 5.
 */
using UnityEngine;

[System.Serializable]
public class LookAtCamera : MonoBehaviour
{
    public	Camera	cameraTarget;
    public	bool x				= true;
    public	bool y				= true;
    public	bool z				= true;
    
    public void Start ()
    {
    	if(!cameraTarget)
    		cameraTarget = Camera.main;
    }
    
	public void Update()
	{
		LookAtTarget(cameraTarget.transform, 5);
	}
	
	public void LookAtTarget(Transform target, float rotateSpeed)
	{
		Vector3 	targetMod	= target.position;

		// Rotates on all axis by default, re-enter original axis if disabled
		if(!x) targetMod.x = transform.position.x;
		if(!y) targetMod.y = transform.position.y;
		if(!z) targetMod.z = transform.position.z;
		
		// Copying its own coordinates onto disabled axes zeroes that part of the look direction,
		// so turning off y keeps the object upright.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetMod - transform.position), Time.deltaTime * rotateSpeed);
	}
}

/*
 * Each late frame, once a target is set, pins this object's height to distanceY, either as an
 * absolute height or as an offset above the target.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraControllerBG: MonoBehaviour{
	public bool lockY;
	public int distanceY;
	
	public Transform target;

	// Update is called once per frame
	public virtual void LateUpdate (){
		if (!target) {return;};
		
		if(lockY){
			var height = distanceY;
			var tempPos = this.transform.position;
			tempPos.y = height;
			this.transform.position = tempPos;
		}else{
			var height = target.position.y + distanceY;
			var tempPos = this.transform.position;
			tempPos.y = height;
			this.transform.position = tempPos;
		}
	}

}

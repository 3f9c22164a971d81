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
		
		// With lockY set, distanceY is an absolute height; otherwise it is an offset above the
		// target.
		if(lockY){
			var tempDis = distanceY;
			var tempPos = this.transform.position;
			tempPos.y = tempDis;
			this.transform.position = tempPos;
		}else{
			var tempDis = target.position.y + distanceY;
			var tempPos = this.transform.position;
			tempPos.y = tempDis;
			this.transform.position = tempPos;
		}
	}

}

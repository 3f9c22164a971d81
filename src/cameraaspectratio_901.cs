using UnityEngine;
 
[System.Serializable]
[RequireComponent(typeof(Camera))]
public class cameraaspectratio_901 : MonoBehaviour{
	 
	public float targetAspectWidth = 16;
	public float targetAspectHeight  = 9;
	 
	public virtual void  Awake (){
		float width  = Screen.width;
		float height = Screen.height;
		 
		 
		// The height a target-aspect view of the full screen width would need; 1920 wide gives
		// 1080.
		float targetHeight = width * (targetAspectHeight/targetAspectWidth) ;
		 
		float rectWidth = 1.0f; // size of all for scaling
		float rectHeight = 1.0f;
		 
		float xvar = 0 ;
		float yvar = 0 ;
		float temp = 0 ;
		 
		rectHeight = targetHeight / height;
		 
		// Over 1 the screen is too tall to fill its width, so the width is fitted to the height
		// instead and the camera is centred with bars at the sides.
		if (rectHeight > 1.0f) {
			 
			float targetWidth = height * (targetAspectWidth/targetAspectHeight);
			 
			rectWidth = targetWidth / width ; // scale accordingly compared to screen size as % relationship
			 
			temp = (1.0f - rectWidth)/2.0f ;  // used to re-position the camera to keep it in middle
			xvar =  temp;
			 
		} else {
			 
			// Otherwise bars go above and below; for 1920x1200, rectHeight is 0.9 and yvar is
			// 0.05.
			temp = (1.0f - rectHeight)/2.0f ;
			yvar =  temp;
			 
		}
		 
		Rect cameraRect = new Rect();
		 
		cameraRect.x = xvar;
		cameraRect.y = yvar;
		cameraRect.width = rectWidth; // width of screen
		cameraRect.height = rectHeight; // height of screen
		 
		camera.rect = cameraRect;
	}
}

/*
 * Slides a single button in after a one-second delay. When an object tagged "backBtn" is clicked,
 * it plays the click sound, runs the button's "btn-slide-in" clip and then loads the title screen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUI_Menu : MonoBehaviour {
	private GAMESTATE gameState;
	public GameObject button1;
	public Camera theCamera;
	public AudioClip buttonClick, wooshIn;
	
	// Use this for initialization
	public void Awake () {
		GameObject GAMESTATE_OBJ = GameObject.Find( "__GAMESTATE");
		gameState = GAMESTATE_OBJ.GetComponent( "GAMESTATE") as GAMESTATE;
		
		StartCoroutine(anmiateButtonsIn());
	}
	
	// Update is called once per frame
	public void Update () {
		if(Input.GetMouseButtonDown(0)){
			RaycastHit hit = new RaycastHit();
			Transform hitTransform = null;
			Ray theRay = theCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(theRay, out hit, 10)) {
				hitTransform = hit.collider.gameObject.transform;
				
				if(hitTransform.tag == "backBtn"){
					StartCoroutine(anmiateButtonsOut());
				}
			}
		}
	}

	public IEnumerator  anmiateButtonsIn(){
		// After one second the woosh sound plays along with the clip named "btn-slide-out", which
		// is used here on entry.
		yield return new WaitForSeconds(1);
		audio.clip = wooshIn;
		audio.Play();
		button1.animation.Play("btn-slide-out");
	}
	
	public IEnumerator anmiateButtonsOut(){
		audio.clip = buttonClick;
		audio.Play();
		// The click sound starts 0.1 s before the clip, and the scene change comes 0.5 s after the
		// clip starts.
		yield return new WaitForSeconds(0.1f);
		
		button1.animation.Play("btn-slide-in");
		yield return new WaitForSeconds(0.5f);
		loadGame();
	}
	
	public void loadGame() => Application.LoadLevel("TitleScreen");
}

/*
 * A simpler level select. A left click on one of six buttons within 10 units of the camera does
 * one of two things: for buttons 1 to 5 it records the level and loads the shared "NextLevel"
 * scene, and for button 6 it loads the arena scene directly without recording anything.
 */
using UnityEngine;

[System.Serializable]
public class GUI_LevelSelect_Screen_Simple : MonoBehaviour {
	private GAMESTATE gameState;
	public GameObject level1Btn, level2Btn, level3Btn, level4Btn, level5Btn, level6Btn;
	private int currentActiveLevel;
	
	public Camera theCamera;
	public AudioClip clickSound;
	
	// Use this for initialization
	public void Start () {
		GameObject GAMESTATE_OBJ = GameObject.Find( "__GAMESTATE");
		gameState = GAMESTATE_OBJ.GetComponent( "GAMESTATE") as GAMESTATE;
		
		// Needs an AudioSource on this object; its volume is set once here from the static
		// SFXVOLUME.
		audio.volume = GAMESTATE.SFXVOLUME;
	}
	
	// Update is called once per frame
	public void Update () {
		if(Input.GetMouseButtonDown(0)){
			RaycastHit hit = new RaycastHit();
			GameObject theHitGO = null;
			
			if (Physics.Raycast(theCamera.ScreenPointToRay(Input.mousePosition), out hit, 10)) {
				theHitGO = hit.collider.gameObject;
				
				
				
				if(theHitGO == level1Btn){
					loadGameLevel(1);
				} else if(theHitGO == level2Btn){
					loadGameLevel(2);
				} else if(theHitGO == level3Btn){
					loadGameLevel(3);
				} else if(theHitGO == level4Btn){
					loadGameLevel(4);
				} else if(theHitGO == level5Btn){
					loadGameLevel(5);
				} else if(theHitGO == level6Btn){
					Application.LoadLevel("IceMountianArena");
				}
			}
		}
	}
	
	public void loadGameLevel(int theLevel){
		// The level is saved before the click sound and the load request, so it is stored before
		// the scene change is asked for.
		setCurrentLevel(theLevel);
		audio.clip = clickSound;
		audio.Play();
		Application.LoadLevel("NextLevel");
	}
	
	
	
	public void setCurrentLevel(int theLevel){
		currentActiveLevel = theLevel;
		GAMESTATE.CURRENTLEVEL = theLevel;
		gameState.savePlayerPrefs();
	}
}

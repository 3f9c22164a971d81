/*
 * Runs one tutorial scene, chosen by tutorialNumber: at start it sets the instruction text, plays
 * tutorial music and, if collectables are assigned, checks them every second. NextTutorial shows
 * the loading screen and a second later loads the next numbered scene, while Complete also stops
 * the tutorial music and loads NextLevel. TutorialTarget, AuttoPlay and CheckCollection all
 * advance through NextTutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {
	public int tutorialNumber;
	public GameObject[] collectables;
	ScreenManager screenController;

	
	/// <summary>
	/// Lets CheckCollection act only once, since the repeating invoke keeps running after it acts.
	/// </summary>
	private bool isActive;
	
	private tutorialMusicController tutorialMusic;
	
	public GameObject hand;
	public GameObject jumpBtn;
	public GameObject playerStats;
	public GameObject scoreTxt;
	public GameObject pauseBtn;
	
	public GameObject ContainerTC;
	public GameObject ContainerCC;
	public GameObject ContainerBL;
	public GameObject ContainerBC;
	public GameObject ContainerBR;
	
	public TextMesh editTxt;
	public Camera theCamera;
	
	public TutorialController(){
		isActive = true;
	}
	
	public virtual void Start () {
		bgMusic theMusic = FindObjectOfType(typeof(bgMusic)) as bgMusic;
		tutorialMusic = FindObjectOfType(typeof(tutorialMusicController)) as tutorialMusicController;
		screenController = FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
		if(collectables.Length > 0){
			InvokeRepeating("CheckCollection", 1, 1);
		}

		// Replaces any inspector-assigned camera with the one tagged cameraGUI, which autoLayout
		// uses to place the containers.
		theCamera = GameObject.FindGameObjectWithTag("cameraGUI").camera;
		theMusic.playTutoriallMusic();
		modifyText();
	}
	
	/// <summary>
	/// Changes editTxt only on platforms other than Android and iPhone, so mobile builds keep the
	/// scene's own text; numbers other than 1, 2, 3 and 6 leave it unchanged.
	/// </summary>
	public virtual void modifyText(){
		if(tutorialNumber == 1){
			if(editTxt  && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
				editTxt.text = "Click the screen where you want plop to go";
			}	
		}else if(tutorialNumber == 2){
			if(editTxt  && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
				editTxt.text = "Press and hold the jump button (spacebar)\nwhile touching the screen at your destination.";	
			}
		}else if(tutorialNumber == 3){
			if(editTxt && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
				editTxt.text = "Click on the enemy you wish to attack.";	
			}
		}else if(tutorialNumber == 6){
			if(editTxt && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
				editTxt.text = "Gloves: attracts coins           Goggles: click Plop to explode\nShoes: double Jump             Cape: hold jump to fly";	
			}
		}
	}
	
	public virtual IEnumerator NextTutorial () {
		screenController.LoadingScreenOn();
		
		yield return new WaitForSeconds(1);
		
		// Each number loads the scene one above it, e.g. tutorial 2 loads Tutorial3; a number
		// outside 0 to 6 shows the loading screen but loads nothing.
		if(tutorialNumber == 0){
			Application.LoadLevel("Tutorial1");
		}else if(tutorialNumber == 1){
			Application.LoadLevel("Tutorial2");
		}else if(tutorialNumber == 2){
			Application.LoadLevel("Tutorial3");
		}else if(tutorialNumber == 3){
			Application.LoadLevel("Tutorial4");
		}else if(tutorialNumber == 4){
			Application.LoadLevel("Tutorial5");
		}else if(tutorialNumber == 5){
			Application.LoadLevel("Tutorial6");
		}else if(tutorialNumber == 6){
			Application.LoadLevel("Tutorial7");
		}
		
	}
	
	public virtual IEnumerator Complete(){
		screenController.LoadingScreenOn();
		tutorialMusic.turnOffMusic();
		yield return new WaitForSeconds(1);
		Application.LoadLevel("NextLevel");
	}

	public virtual void CheckCollection(){
		int howMany = 0;
		for(int i =0; i < collectables.Length; i++){
			GameObject theItem = collectables[i].gameObject;			
			
			// Unity's object truth test counts only items not yet destroyed, so howMany reaches 0
			// once every collectable is gone.
			if(theItem) howMany++;
		}
		
		// When all are collected, tutorial 4 moves on to the next scene, while tutorial 5 only
		// activates the hand object.
		if(howMany == 0 && isActive && tutorialNumber == 4){
			StartCoroutine(NextTutorial());
			isActive = false;
		}else if(howMany == 0 && isActive && tutorialNumber == 5){
			hand.active = true;
			isActive = false;
		}
	}
	
	public virtual IEnumerator AuttoPlay () {
		yield return new WaitForSeconds(5);
		StartCoroutine(NextTutorial());
	}
	
	/// <summary>
	/// Pins each assigned container to a screen anchor by converting viewport points (0,0
	/// bottom-left to 1,1 top-right) to world space at depth 0, e.g. ContainerBR at (1,0).
	/// </summary>
	public virtual void autoLayout(){
		Vector3 tp = theCamera.ViewportToWorldPoint(new Vector3(0.5f, 1, 0));
		if(ContainerTC)ContainerTC.transform.position = tp;
		
		Vector3 cc = theCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
		if(ContainerCC)ContainerCC.transform.position = cc;
		
		Vector3 bc = theCamera.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));
		if(ContainerBC)ContainerBC.transform.position = bc;
		
		Vector3 bl = theCamera.ViewportToWorldPoint(new Vector3(0, 0, 0));
		if(ContainerBL)ContainerBL.transform.position = bl;
		
		Vector3 br = theCamera.ViewportToWorldPoint(new Vector3(1f, 0, 0));
		if(ContainerBR)ContainerBR.transform.position = br;
	}
	public virtual void Main() {
	}
}

/*
 * Builds the five-level select screen from the static progress fields on GAMESTATE and turns
 * clicks into scene loads. Start reads the saved level and clamps it. It then fills in the icons,
 * plate textures, high scores, best times and stars once, and nothing refreshes them later except
 * setUpIcons through SwitchCurrentLevel. Update raycasts each left click against the buttons and
 * starts loadGameLevel, which records and saves the choice, waits half a second and loads the
 * scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUI_LevelSelect_Screen : MonoBehaviour {
	/// <summary>
	/// Found by name in Start and used only for savePlayerPrefs; progress data is read from static
	/// GAMESTATE fields instead.
	/// </summary>
	private GAMESTATE gameState;
	public GameObject level1Btn, level2Btn, level3Btn, level4Btn, level5Btn;
	public GameObject icon1, icon2, icon3, icon4, icon5;
	public Camera theCamera;
	public AudioClip buttonClick, wooshIn;
	private int currentActiveLevel;
	/// <summary>
	/// Set while SwitchCurrentLevel runs, so further calls within its half-second window return at
	/// once.
	/// </summary>
	private bool switching;
	
	// Use this for initialization
	public void Start () {
		// GameObject.Find returns null when no object named "__GAMESTATE" exists, so this line
		// throws in a scene without it.
		GameObject GAMESTATE_OBJ = GameObject.Find( "__GAMESTATE");
		gameState = GAMESTATE_OBJ.GetComponent( "GAMESTATE") as GAMESTATE;
		
		// A saved level of 0 is shown as level 1 and anything above 5 as level 5, e.g. 7
		// highlights the fifth icon; negative values pass through and then highlight no icon.
		currentActiveLevel = GAMESTATE.CURRENTLEVEL;
		if(currentActiveLevel == 0)
			currentActiveLevel = 1;
		
		if(currentActiveLevel > 5)
			currentActiveLevel = 5;
		
		setUpIcons(currentActiveLevel);
		setUpButtonState();
		setUpHighScoreTxt();
		setUpTimeTxt();
		setStars();
	}
	
	// Update is called once per frame
	public void Update () {
		if(Input.GetMouseButtonDown(0)){
			RaycastHit hit = new RaycastHit();
			GameObject theHitGO = null;
			
			// The ray only reaches colliders within 10 world units of the camera; a click that
			// hits nothing is ignored.
			if (Physics.Raycast(theCamera.ScreenPointToRay(Input.mousePosition), out hit, 10)) {
				theHitGO = hit.collider.gameObject;

				// A click on a locked button does nothing; level 1 is always unlocked.
				if(theHitGO == level1Btn){
					StartCoroutine(loadGameLevel(1));
				} else if (theHitGO == level2Btn && GAMESTATE.LEVEL2ACTIVE) {
					StartCoroutine(loadGameLevel(2));
				} else if (theHitGO == level3Btn && GAMESTATE.LEVEL3ACTIVE) {
					StartCoroutine(loadGameLevel(3));
				} else if (theHitGO == level4Btn && GAMESTATE.LEVEL4ACTIVE) {
					StartCoroutine(loadGameLevel(4));
				} else if (theHitGO == level5Btn && GAMESTATE.LEVEL6ACTIVE) {
					StartCoroutine(loadGameLevel(5));
				}
			}
		}
	}
	
	
	public IEnumerator SwitchCurrentLevel(int theLevel){
		if(switching == true)
			yield break;
		
		switching = true;
		currentActiveLevel = theLevel;
		// The highlight moves before the wait, so only the next switch is delayed, not this one.
		setUpIcons(theLevel);
		yield return new WaitForSeconds(0.5f);
		switching = false;
		
	}
	
	
	/// <summary>
	/// The parameter hides the field of the same name. Each icon is first set with its unlock flag
	/// and false, then the selected level's icon is set again with true, true; a level outside 1 to
	/// 5 leaves every icon in its first state.
	/// </summary>
	public void setUpIcons(int currentActiveLevel){
		GUILevelIcon icon1Script = icon1.GetComponent("GUILevelIcon") as GUILevelIcon;
		icon1Script.changeIconState(true, false);
		
		GUILevelIcon icon2Script = icon2.GetComponent("GUILevelIcon") as GUILevelIcon;
		icon2Script.changeIconState(GAMESTATE.LEVEL2ACTIVE, false);
		
		GUILevelIcon icon3Script = icon3.GetComponent("GUILevelIcon") as GUILevelIcon;
		icon3Script.changeIconState(GAMESTATE.LEVEL3ACTIVE, false);
		
		GUILevelIcon icon4Script = icon4.GetComponent("GUILevelIcon") as GUILevelIcon;
		icon4Script.changeIconState(GAMESTATE.LEVEL4ACTIVE, false);
		
		GUILevelIcon icon5Script = icon5.GetComponent("GUILevelIcon") as GUILevelIcon;
		icon5Script.changeIconState(GAMESTATE.LEVEL6ACTIVE, false);
		
		switch (currentActiveLevel) { 
	     	case 1: 
	        	icon1Script.changeIconState(true, true);
	        	break; 
	     	case 2: 
	        	icon2Script.changeIconState(true, true);
	        	break; 
	     	case 3: 
	        	icon3Script.changeIconState(true, true);
	        	break; 

	     	case 4: 
	        	icon4Script.changeIconState(true, true);
	        	break; 

	     	case 5: 
	        	icon5Script.changeIconState(true, true);
	        	break; 
		}
	}
	
	public void setUpButtonState(){
		// For each locked level, the plate background's first material has its texture moved 0.193
		// of its width along x, showing a different part of the texture; unlocked plates keep the
		// offset set in the scene.
		Vector2 textureOffsetVar = new Vector2(0.193f,0);
		if(!GAMESTATE.LEVEL2ACTIVE){
			Transform buttonHolder2 = level2Btn.transform.Find("GUI-level-plate-bg");
			buttonHolder2.renderer.materials[0].mainTextureOffset = textureOffsetVar;
		}
		
		if(!GAMESTATE.LEVEL3ACTIVE){
			Transform buttonHolder3 = level3Btn.transform.Find("GUI-level-plate-bg");
			buttonHolder3.renderer.materials[0].mainTextureOffset = textureOffsetVar;
		}
		
		if(!GAMESTATE.LEVEL4ACTIVE){
			Transform buttonHolder4 = level4Btn.transform.Find("GUI-level-plate-bg");
			buttonHolder4.renderer.materials[0].mainTextureOffset = textureOffsetVar;
		}
		
		if(!GAMESTATE.LEVEL6ACTIVE){
			Transform buttonHolder5 = level5Btn.transform.Find("GUI-level-plate-bg");
			buttonHolder5.renderer.materials[0].mainTextureOffset = textureOffsetVar;
		}
	}
	
	
	public void setUpHighScoreTxt(){
		// A zero high score counts as none, so the label keeps its scene text, as it does for
		// locked levels.
		if(GAMESTATE.LEVEL1ACTIVE && GAMESTATE.LEVEL1HIGHSCORE != 0){
			TextMesh textMesh1 = level1Btn.transform.Find("Score txt").GetComponent(typeof(TextMesh)) as TextMesh;
			textMesh1.text = "High Score: "+GAMESTATE.LEVEL1HIGHSCORE;
		}
		
		if(GAMESTATE.LEVEL2ACTIVE && GAMESTATE.LEVEL2HIGHSCORE != 0){
			TextMesh textMesh2 = level2Btn.transform.Find("Score txt").GetComponent(typeof(TextMesh)) as TextMesh;
			textMesh2.text = "High Score: "+GAMESTATE.LEVEL2HIGHSCORE;
		}
		
		if(GAMESTATE.LEVEL3ACTIVE && GAMESTATE.LEVEL3HIGHSCORE != 0){
			TextMesh textMesh3 = level3Btn.transform.Find("Score txt").GetComponent(typeof(TextMesh)) as TextMesh;
			textMesh3.text = "High Score: "+GAMESTATE.LEVEL3HIGHSCORE;
		}
		
		if(GAMESTATE.LEVEL4ACTIVE && GAMESTATE.LEVEL4HIGHSCORE != 0){
			TextMesh textMesh4 = level4Btn.transform.Find("Score txt").GetComponent(typeof(TextMesh)) as TextMesh;
			textMesh4.text = "High Score: "+GAMESTATE.LEVEL4HIGHSCORE;
		}
		
		if(GAMESTATE.LEVEL6ACTIVE && GAMESTATE.LEVEL6HIGHSCORE != 0){
			TextMesh textMesh5 = level5Btn.transform.Find("Score txt").GetComponent(typeof(TextMesh)) as TextMesh;
			textMesh5.text = "High Score: "+GAMESTATE.LEVEL6HIGHSCORE;
		}		
	}
	
	
	public void setUpTimeTxt(){
		// Unlike the score, a best time of zero is still written, as "00:00".
		if(GAMESTATE.LEVEL1ACTIVE){
			TextMesh timeText1 = level1Btn.transform.Find("Time txt").GetComponent(typeof(TextMesh)) as TextMesh;
			timeText1.text = "Best Time: "+formatTime(GAMESTATE.LEVEL1TIME);
		}
		
		if(GAMESTATE.LEVEL2ACTIVE){
			TextMesh timeText2 = level2Btn.transform.Find("Time txt").GetComponent(typeof(TextMesh)) as TextMesh;
			timeText2.text = "Best Time: "+formatTime(GAMESTATE.LEVEL2TIME);
		}
		
		if(GAMESTATE.LEVEL3ACTIVE){
			TextMesh timeText3 = level3Btn.transform.Find("Time txt").GetComponent(typeof(TextMesh)) as TextMesh;
			timeText3.text = "Best Time: "+formatTime(GAMESTATE.LEVEL3TIME);
		}
		
		if(GAMESTATE.LEVEL4ACTIVE){
			TextMesh timeText4 = level4Btn.transform.Find("Time txt").GetComponent(typeof(TextMesh)) as TextMesh;
			timeText4.text = "Best Time: "+formatTime(GAMESTATE.LEVEL4TIME);
		}
		
		if(GAMESTATE.LEVEL6ACTIVE){
			TextMesh timeText5 = level5Btn.transform.Find("Time txt").GetComponent(typeof(TextMesh)) as TextMesh;
			timeText5.text = "Best Time: "+formatTime(GAMESTATE.LEVEL6TIME);
		}	
	}
	
	public string formatTime(float theTime){
		int intSecs;
		int intMins;
		string formatedTime;
		
		// Whole minutes, then the remaining whole seconds, each padded to two digits, with
		// fractions dropped: 125.7 gives 2 and 5, so "02:05". Minutes above 99 keep all digits, so
		// 6000 gives "100:00".
		intMins = Mathf.FloorToInt(theTime/60);
		intSecs = Mathf.FloorToInt(theTime - (intMins*60));
		formatedTime  = (intMins >= 10 ? intMins.ToString() : "0" + intMins.ToString());
		formatedTime += ":";
		formatedTime += (intSecs >= 10 ? intSecs.ToString() : "0" + intSecs.ToString());
		return formatedTime;
	}
	
	
	public void setStars(){
		starMaker(level1Btn, GAMESTATE.LEVEL1STARS);
		starMaker(level2Btn, GAMESTATE.LEVEL2STARS);
		starMaker(level3Btn, GAMESTATE.LEVEL3STARS);
		starMaker(level4Btn, GAMESTATE.LEVEL4STARS);
		starMaker(level5Btn, GAMESTATE.LEVEL6STARS);
	}
	
	public void starMaker(GameObject levelBtn, int starNum){
		// The button needs children named star1 to star5; a missing one throws here.
		GameObject[] starHolder = new GameObject[5];
		starHolder[0] = levelBtn.transform.Find("star1").gameObject;
		starHolder[1] = levelBtn.transform.Find("star2").gameObject;
		starHolder[2] = levelBtn.transform.Find("star3").gameObject;
		starHolder[3] = levelBtn.transform.Find("star4").gameObject;
		starHolder[4] = levelBtn.transform.Find("star5").gameObject;
		
		Vector2 textureOffsetVar = new Vector2(-0.044f,0);
		
		// The first starNum stars get the -0.044 x offset and the rest keep their scene offset;
		// zero or less changes nothing, and more than 5 throws once the loop passes the fifth
		// star.
		for (int i = 0; i < starNum; i++){
			starHolder[i].renderer.materials[0].mainTextureOffset = textureOffsetVar;
		}
	}
	
	
	
	
	public IEnumerator loadGameLevel(int theLevel){
		// The choice is saved before the delay; a level outside 1 to 5 is saved, but no scene is
		// loaded.
		setCurrentLevel(theLevel);
		yield return new WaitForSeconds(0.5f);
		
		switch(theLevel){
			case 1: Application.LoadLevel("openIce"); break;
			case 2: Application.LoadLevel("IceBergs"); break;
			case 3: Application.LoadLevel("BrokenIce"); break;
			case 4: Application.LoadLevel("iceCave"); break;
			case 5: Application.LoadLevel("iceMountian"); break;
		}
				
	}
	
	
	/// <summary>
	/// Updates both this screen's field and the shared static GAMESTATE.CURRENTLEVEL, then persists
	/// them through the instance that Start found.
	/// </summary>
	public void setCurrentLevel(int theLevel){
		currentActiveLevel = theLevel;
		GAMESTATE.CURRENTLEVEL = theLevel;
		gameState.savePlayerPrefs();
	}
	
}

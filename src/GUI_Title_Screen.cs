/*
 * Runs the title screen. On start it resets the run: lives are raised to at least three, the level
 * goes to 0 and the score to 0, and the state is saved. It then adapts the menu for first-time
 * players, may ask for a rating, pins the anchor containers to the screen edges and starts the
 * title music. Each frame, a mouse press is raycast through the camera, and the name of the object
 * hit picks a button action. That action runs as a coroutine, so a press can wait before it
 * changes scene.
 */
using UnityEngine;
using System.Collections;

public class GUI_Title_Screen : MonoBehaviour {

	private GAMESTATE gameState;
	private AlertController alertController;
	private bool isRating;
	
	public GameObject	ContainerTC;
	public GameObject	ContainerCC;
	public GameObject	ContainerBL;
	public GameObject	ContainerBC;
	public GameObject	ContainerBR;

	public GameObject trainingBtn;
	public GameObject newGameBtn;
	
	public Camera				theCamera;
	
	public AudioClip buttonClick;

	public IEnumerator Start() {
		GameObject gameStateObject = GameObject.Find ("__GAMESTATE");
		gameState = gameStateObject.GetComponent ("GAMESTATE") as GAMESTATE;
		
		alertController = (AlertController)FindObjectOfType(typeof(AlertController));
		
		// Lives are only raised to three, never lowered, so a larger saved count survives; the
		// level reset comes before the save, so it is stored too.
		if (GAMESTATE.LIVES < 3)
			GAMESTATE.LIVES = 3;
		GAMESTATE.CURRENTLEVEL = 0;
		gameState.savePlayerPrefs();
		
		// With no recorded plays the training button is hidden and New Game drops 0.3 world units
		// to take its place, though loadGame sends such players to the tutorial anyway.
		if ( GAMESTATE.PLAYNUM == 0 )
		{
			trainingBtn.SetActiveRecursively(false);
			float posY;
			Vector3 newPos;
			newPos = newGameBtn.transform.position;
			posY = newGameBtn.transform.position.y - 0.3f;
			newPos.y = posY;
			newGameBtn.transform.position = newPos;
		}

		//Added to ask the user for a app store rating every 5 plays
		if ( GAMESTATE.PLAYNUM != 0 && GAMESTATE.PLAYNUM %5 == 0 && !GAMESTATE.HASRATED )
		{
			// Reached when PLAYNUM is a nonzero multiple of five, such as 5 or 10 but not 0 or 7,
			// and the player has not rated yet.
			isRating = true;
			askForRating();
		}

		// Layout, music and the score reset run one frame after the setup above.
		yield return null;
		
		autoLayout();
		
		bgMusic bgMusicController = (bgMusic)FindObjectOfType(typeof(bgMusic));
		bgMusicController.playTitleScreen();

		GAMESTATE.SCORE = 0;
	}

	public void Update () {
		// Button detection
		if ( Input.GetMouseButtonDown(0) ) 
		{
			RaycastHit hit = new RaycastHit();
			GameObject hitObject = null;
				
			// Only the first collider on the ray counts; objects whose names match no case in
			// buttonClicked do nothing.
			if ( Physics.Raycast(theCamera.ScreenPointToRay(Input.mousePosition), out hit))
			{
				hitObject = hit.collider.gameObject;
				StartCoroutine(buttonClicked(hitObject));
			}
		}		
 	}

	/// <summary>
	/// The quarter-second wait after activate lets the pressed state and click sound play before
	/// the scene load replaces this scene.
	/// </summary>
	public IEnumerator buttonClicked(GameObject button) {
		switch (button.name) {
			case "titleScreen:btn-levelSelect":
				break;
			case "titleScreen:btn-newGame":
				button.SendMessage("activate");
				playClickSound();
				yield return new WaitForSeconds(0.25f);
				loadGame();
				break;
			case "titleScreen:btn-training":
				button.SendMessage("activate");
				playClickSound();
				yield return new WaitForSeconds(0.25f);
				Application.LoadLevel("Tutorial0");
				break;
			case "titleScreen:btn-sound":
				playClickSound();
				button.SendMessage("toggle");
				break;
			case "titleScreen:btn-music":
				playClickSound();
				button.SendMessage("toggle");
				break;
			case "titleScreen:btn-facebook":
				Application.OpenURL("http://www.facebook.com/pages/ExampleStudio/000000000000000");
				break;
			case "titleScreen:btn-twitter":
				Application.OpenURL("http://twitter.com/ExampleStudio");
				break;
			case "titleScreen:CYROBEX":
				Application.OpenURL("http://www.studio.example");
				break;
			case "titleScreen:btn-appstore":
				loadAppStore();
				break;
		}
	}

	public void playClickSound() {
		// Assigning the clip each time replaces whatever clip was last set on this object's
		// AudioSource.
		audio.clip = buttonClick;
		audio.Play();
	}
	
	public void loadGame () {
		// Players with no recorded plays go to the tutorial first; everyone else goes to the
		// next-level scene.
		if ( GAMESTATE.PLAYNUM == 0 )
			Application.LoadLevel("Tutorial0");
		else 
			Application.LoadLevel("NextLevel");	
	}
	
	public void autoLayout () {
		// Top Center
		Vector3 container = theCamera.ViewportToWorldPoint  ( new Vector3(0.5f, 1.0f, 0) );
		Vector3 midPoint;
		midPoint = new Vector3();
	    midPoint = container;

		if ( ContainerTC )
			ContainerTC.transform.position = midPoint;
		
		// Center Center
		container = theCamera.ViewportToWorldPoint  ( new Vector3(0.5f, 0.5f, 0) );
		midPoint = new Vector3();
	    midPoint = container;

		if ( ContainerCC )
			ContainerCC.transform.position = midPoint;
		
		// Bottom Center
		container = theCamera.ViewportToWorldPoint  ( new Vector3(0.5f, 0, 0) );
		midPoint = new Vector3();
	    midPoint = container;

		if ( ContainerBC )
			ContainerBC.transform.position = midPoint;

		// Bottom Left
		container = theCamera.ViewportToWorldPoint  ( new Vector3(0, 0, 0) );
		midPoint = new Vector3();
	    midPoint = container;

		if ( ContainerBL )
			ContainerBL.transform.position = midPoint;
		
		// Bottom Right
		container = theCamera.ViewportToWorldPoint  ( new Vector3(1.0f, 0, 0) );
		
		midPoint = new Vector3();
	    midPoint = container;

		if ( ContainerBR )
			ContainerBR.transform.position = midPoint;				
	}
	public void askForRating()
	{
		// Only iPhone builds show the alert; on other platforms the call does nothing.
		if ( Application.platform == RuntimePlatform.IPhonePlayer )
			alertController.Setup("AskForRating");
	}
	public void loadAppStore() {
		Application.OpenURL("http://www.studio.example/FrogOnIce");
	}
}

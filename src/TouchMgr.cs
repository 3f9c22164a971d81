/*
 * Turns touches, mouse clicks and the Space and B keys into game actions each frame. Update copies
 * up to maxTouches touches into per-slot arrays and starts a checkInput coroutine for each one,
 * and the left mouse button feeds the same coroutine when no touch is down. checkInput first
 * raycasts through the GUI camera and dispatches button tags to PlayerController, ScreenManager or
 * StoreController. Only when no GUI collider was hit, guiOnly is off and the game is not paused
 * does it raycast the world and act on the tapped object by its tag. Start must run first, because
 * it finds and caches the cameras and controllers that both methods use.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TouchMgr : MonoBehaviour
{
	/// <summary>
	/// Number of touch slots. Start lowers it to 1 when guiOnly is set, so then only the first
	/// touch is read and every finger lands in slot 0.
	/// </summary>
	private int maxTouches = 2;

	/// <summary>
	/// Last position and phase seen per slot, indexed by fingerId folded into 0..maxTouches-1.
	/// </summary>
	private Vector2[] touchPos;

	private TouchPhase[] touchPhase;

	private GameObject[] touchObject;

	private bool displayOptions;

	private bool warnedAboutMaxTouches;

	/// <summary>
	/// Endpoints of the last world tap's line-of-sight ray, kept so Update can draw the ray every
	/// frame.
	/// </summary>
	private Vector3 rayStart;

	private Vector3 rayEnd;

	private Vector3 rayDirection;

	/// <summary>
	/// When set, taps reach only GUI-camera buttons; world raycasts and the sliding check on
	/// release are skipped.
	/// </summary>
	public bool guiOnly;

	private Camera cameraMain;

	private Camera cameraGUI;

	private PlayerController playerController;

	private Transform playerObject;

	private ToungeTargetController toungeTargetController;

	private ScreenManager screenManager;

	private StoreController storeController;

	/// <summary>
	/// Farthest distance, in world units from the player, that a ground or ice tap may set as the
	/// target.
	/// </summary>
	public float maximumTouchOnGround = 15f;

	public void Start()
	{
		// Each controller is found once here and cached for Update and checkInput.
		toungeTargetController = (ToungeTargetController)FindObjectOfType(typeof(ToungeTargetController));
		playerController = (PlayerController)FindObjectOfType(typeof(PlayerController));
		if (playerController)
			playerObject = playerController.gameObject.transform;
		touchPos = new Vector2[maxTouches];
		touchPhase = new TouchPhase[maxTouches];
		storeController = (StoreController)FindObjectOfType(typeof(StoreController));
		screenManager = (ScreenManager)FindObjectOfType(typeof(ScreenManager));
		cameraMain = Camera.main;
		// The GUI camera is found by its cameraGUI tag; checkInput casts every tap through it
		// before trying the main camera.
		if (!cameraGUI)
			cameraGUI = GameObject.FindWithTag("cameraGUI").camera;
		// In the editor, physics steps every 0.01 s, which is 100 steps per second.
		if (Application.isEditor)
			Time.fixedDeltaTime = 0.01f;
		// This runs after the arrays are created, so they keep their earlier length while only the
		// first touch is read.
		if (guiOnly)
			maxTouches = 1;
	}

	public void Update()
	{
		int touchCount = Input.touchCount;
		// Touches beyond maxTouches are ignored for this frame.
		if (touchCount > maxTouches)
			touchCount = maxTouches;
		for (int i = 0; i < touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			// fingerId picks the slot, and ids at or above maxTouches wrap: fingerId 3 with
			// maxTouches 2 gives 3 % 2 = 1, so two fingers can share a slot.
			int slot = touch.fingerId;
			if (slot >= maxTouches)
				slot %= maxTouches;
			touchPos[slot] = touch.position;
			touchPhase[slot] = touch.phase;
			// A coroutine starts for every touch in every frame, Moved and Stationary included;
			// checkInput acts only on Began and Ended, so the others finish at once.
			StartCoroutine(checkInput(touchPos[slot], touchPhase[slot]));
		}
		// Space and the right mouse button both press and release jump, but only while a player
		// exists and is controllable.
		if (Input.GetKeyDown(KeyCode.Space) && playerController && playerController.isControllable)
		{
			playerController.jump();
		}
		if (Input.GetKeyUp(KeyCode.Space) && playerController && playerController.isControllable)
		{
			playerController.jumpBtnReleased();
		}
		if (Input.GetMouseButtonDown(1) && playerController && playerController.isControllable)
		{
			playerController.jump();
		}
		if (Input.GetMouseButtonUp(1) && playerController && playerController.isControllable)
		{
			playerController.jumpBtnReleased();
		}
		// B attaches a bomb only while the PUisAtomic flag is on, as tapping the player does
		// below.
		if (Input.GetKeyDown(KeyCode.B) && playerController && playerController.isControllable && playerController.PUisAtomic)
		{
			playerController.StartCoroutine(playerController.attachBomb());
		}
		// The left mouse button stands in for a single touch only while no touches are down, so
		// real touches take precedence.
		if (Input.GetMouseButtonDown(0) && Input.touchCount == 0)
		{
			StartCoroutine(checkInput(Input.mousePosition, TouchPhase.Began));
		}
		if (Input.GetMouseButtonUp(0) && Input.touchCount == 0)
		{
			StartCoroutine(checkInput(Input.mousePosition, TouchPhase.Ended));
		}
		Debug.DrawLine(rayStart, rayEnd, Color.green);
	}

	/// <summary>
	/// Handles one press or release at a screen position. On Began it tries the GUI ray and then,
	/// if allowed, a world ray whose hit is dispatched by tag. On Ended it releases jump on the
	/// jump button and otherwise calls toungeIsIn while sliding. Other phases do nothing.
	/// </summary>
	public IEnumerator checkInput(Vector3 touchPosition, TouchPhase touchPhase)
    {
        // This local is separate from the touchObject field and holds whatever the current ray
        // hit.
        GameObject touchObject = null;
        if (touchPhase == TouchPhase.Began)
        {
            RaycastHit GUIHit = default(RaycastHit);
            RaycastHit directHit = default(RaycastHit);
            RaycastHit secondaryHit = default(RaycastHit);
            // Any GUI hit ends handling at the yield break below, even when its tag matches no
            // branch, so a tap never passes through a GUI collider into the world.
            if (Physics.Raycast(cameraGUI.ScreenPointToRay(touchPosition), out GUIHit))
            {
                touchObject = GUIHit.collider.gameObject;
                if (touchObject.tag == "jumpBtn")
                {
                    playerController.jump();
                }
                else if (touchObject.tag == "pauseBtn")
                {
                    if (playerController)
                    {
                        playerController.pauseGame();
                    }
                    // Each handled button plays the AudioSource on this object.
                    audio.Play();
                }
                else if (touchObject.tag == "startBtn")
                {
                    Application.LoadLevel("LevelSelectScreen");
                    audio.Play();
                }
                else if (touchObject.tag == "gameOverContinueBtn")
                {
                    if (screenManager)
                    {
                        screenManager.StartCoroutine(screenManager.GameOverScreenContinue());
                    }
                    audio.Play();
                }
                else if (touchObject.tag == "gameOverEndBtn")
                {
                    if (screenManager)
                    {
                        screenManager.StartCoroutine(screenManager.GameOverScreenEnd());
                    }
                    audio.Play();
                }
                else if (touchObject.tag == "pausedPlayBtn")
                {
                    //functions for resume and pause
                    if (playerController)
                    {
                        playerController.pauseToggle();
                    }
                    audio.Play();
                    yield break;
                }
                else if (touchObject.tag == "pausedEndBtn")
                {
                    if (screenManager)
                    {
                        screenManager.StartCoroutine(screenManager.PauseScreenEnd());
                    }
                    audio.Play();
                }
                else if (touchObject.tag == "playBtnNext")
                {
                    if (screenManager)
                    {
                        screenManager.StartCoroutine(screenManager.NextScreenOff());
                    } audio.Play();
                }
                else if (touchObject.tag == "tallyNextBtn")
                {
                    if (screenManager)
                    {
                        screenManager.StartCoroutine(screenManager.TallyScreenOff());
                    }
                    audio.Play();
                }
                else if (touchObject.tag == "clickableBtn")
                {
                    // SendMessage passes the button object's name as the argument, so those names
                    // must match what setState and purchaseItem expect.
                    storeController.SendMessage("setState", touchObject.name);
                    audio.Play();
                }
                else if (touchObject.tag == "storeItem")
                {

                    if (storeController)
                    {
                        storeController.SendMessage("purchaseItem", touchObject.name);
                    }
                    audio.Play();
                }
                else if (touchObject.tag == "tutorial-quit")
                {
                    Application.LoadLevel("TitleScreen");
                    audio.Play();
                }
                
                else if (touchObject.tag == "tutorial-start")
                {
                    //loading screen
                    if (screenManager)
                    {
                        screenManager.LoadingScreenOn();
                    }
                    audio.Play();
                    // Because this runs as a coroutine, the loading screen shows for one second
                    // before the level changes.
                    yield return new WaitForSeconds(1);
                    Application.LoadLevel("Tutorial1");
                }
                else if (touchObject.tag == "tutorial-finish")
                {
                    if (screenManager)
                    {
                        screenManager.LoadingScreenOn();
                    }
                    audio.Play();
                    yield return new WaitForSeconds(1);
                    Application.LoadLevel("NextLevel");
                }
                else if (touchObject.tag == "tutorial-next")
                {
                    if (screenManager)
                    {
                        screenManager.LoadingScreenOn();
                    }
                    audio.Play();
                    yield return new WaitForSeconds(1);
                    Application.LoadLevel("Tutorial7");
                }
                else if (touchObject.tag == "storeBtnIcon")
                {
                    // The icon handles its own OnClick, and then the game pauses without showing
                    // the pause screen.
                    touchObject.gameObject.SendMessage("OnClick");
                    if (playerController)
                    {
                        playerController.StartCoroutine(playerController.pauseToggleNoPauseScreen());
                    }
                    audio.Play();
                }
                else if (touchObject.tag == "audio-toggle")
                {
                    touchObject.gameObject.SendMessage("toggle");
                    audio.Play();
                }
                else if (touchObject.tag == "alertBtn")
                {
                    // An alert button reports its own name to its parent object, which decides
                    // what the click means.
                    touchObject.gameObject.transform.parent.SendMessage("buttonClicked", touchObject.gameObject.name);
                    audio.Play();
                }
                else if (touchObject.tag == "storeAd")
                {
                    if (storeController)
                    {
                        storeController.loadStoreWithScreen("Powerups");
                    }
                    audio.Play();
                }
                yield break;
            }
            // From here on, the tap missed every GUI collider.
            if (guiOnly)
            {
                yield break;
            }
            // World taps are dropped while the game is paused.
            if (playerController.isGamePaused)
            {
                yield break;
            }
            // The world ray counts only while the player is controllable; on a miss nothing
            // happens.
            if (Physics.Raycast(cameraMain.ScreenPointToRay(touchPosition), out directHit) && playerController.isControllable)
            {
                playerController.targetPoint = directHit.point;
                touchObject = directHit.collider.gameObject;
                // The player turns to face the tapped point before the line-of-sight test, and its
                // forward is what the ground clamp uses below.
                playerObject.LookAt(directHit.point);
                rayEnd = directHit.point;
                rayStart = playerObject.position;
                // The check ray starts 1 unit above the player and is limited to the distance to
                // the tapped point.
                rayStart.y += 1f;
                float raydist = Vector3.Distance(rayStart, rayEnd);
                rayDirection = (directHit.point - rayStart).normalized;
                // Anything other than the Player lying between the player and the tapped point
                // becomes the target instead.
                if (Physics.Raycast(rayStart, rayDirection, out secondaryHit, raydist) && secondaryHit.collider.gameObject.tag != "Player")
                {
                    playerController.targetPoint = secondaryHit.point;
                    touchObject = secondaryHit.collider.gameObject;
                }
                if (touchObject.tag == "ground" || touchObject.tag == "ice")
                {
                    // Example: the player is at (0,0,0), facing +z after LookAt, and the tap lands
                    // 20 units away; since 20 > 15, the target becomes (0,0,15).
                    float distance = Vector3.Distance(playerObject.position, playerController.targetPoint);
                    // Ground taps farther than maximumTouchOnGround are pulled in to a point
                    // straight ahead at that distance.
                    if (distance > maximumTouchOnGround)
                    {
                        playerController.targetPoint = playerObject.position + playerObject.forward * maximumTouchOnGround;
                    }
                    playerController.toungeOut();
                    // The target height is then set 1 unit above this manager's own object, not
                    // taken from the ground point.
                    playerController.targetPoint.y = base.transform.position.y + 1f;
                    // The tongue target is parented to the tapped ground object, so it moves with
                    // that object from now on.
                    toungeTargetController.setNewParent(touchObject);
                }
                else if (touchObject.tag == "collectable" || touchObject.tag == "boss-mini-narwhal")
                {
                    // Collectables start dragging: both the item and the tongue target switch to
                    // drag mode, and the target is then pulled toward the player on every
                    // LateUpdate.
                    PickupItems touchObjectPickUpScript = (PickupItems)touchObject.transform.GetComponent(typeof(PickupItems));
                    touchObjectPickUpScript.isDragging = true;
                    toungeTargetController.setIsDragging(currentState: true);
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "enemyIcehead")
                {
                    IceHead_Status iceHeadStatus = (IceHead_Status)touchObject.transform.GetComponent(typeof(IceHead_Status));
                    // Regular enemies take a positive 5 through ApplyDamage.
                    iceHeadStatus.ApplyDamage(5f);
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "enemySnowball")
                {
                    SnowBall_Status snowBallStatus = (SnowBall_Status)touchObject.transform.GetComponent(typeof(SnowBall_Status));
                    snowBallStatus.ApplyDamage(5f);
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "enemyWorm")
                {
                    // The worm controller is read from the root of the hit object's hierarchy, not
                    // from the hit collider itself.
                    WormController wormScript = (WormController)touchObject.transform.root.GetComponent(typeof(WormController));
                    wormScript.StartCoroutine(wormScript.Hit());
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "miniYeti")
                {
                    // The mini yeti controller is read from the hit object's parent.
                    MiniYetiAIController miniYetiController = (MiniYetiAIController)touchObject.transform.parent.transform.GetComponent(typeof(MiniYetiAIController));
                    miniYetiController.StartCoroutine(miniYetiController.Die());
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "destructable")
                {
                    Destructable destructableScript = (Destructable)touchObject.transform.GetComponent(typeof(Destructable));
                    destructableScript.StartCoroutine(destructableScript.destroy());
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "destructableRock")
                {
                    RollingRock destructableRockScript = (RollingRock)touchObject.transform.GetComponent(typeof(RollingRock));
                    // RollingRock.destroy is called directly rather than started as a coroutine.
                    destructableRockScript.destroy();
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "destructableMountianTrigger")
                {
                    MountianSphereTrigger destructableMountianScript = (MountianSphereTrigger)touchObject.transform.GetComponent(typeof(MountianSphereTrigger));
                    destructableMountianScript.StartCoroutine(destructableMountianScript.destroy());
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "water")
                {
                    playerController.toungeSlapWater();
                }
                else if (touchObject.tag == "boss-icehead")
                {
                    BossIceHeadController iceheadBossController = (BossIceHeadController)touchObject.transform.GetComponent(typeof(BossIceHeadController));
                    // Boss controllers are passed -5 through applyDamage, the opposite sign to the
                    // enemy ApplyDamage calls above.
                    iceheadBossController.applyDamage(-5);
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "boss-snowball")
                {
                    BossSnowBallController snowballBossController = (BossSnowBallController)touchObject.transform.GetComponent(typeof(BossSnowBallController));
                    snowballBossController.applyDamage(-5);
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "boss-narwhal")
                {
                    NarwhalController narwhalController = (NarwhalController)touchObject.transform.GetComponent(typeof(NarwhalController));
                    narwhalController.applyDamage(-5);
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "boss-yeti")
                {
                    BossYetiController yetiController = (BossYetiController)touchObject.transform.GetComponent(typeof(BossYetiController));
                    yetiController.applyDamage(-5);
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "boss-wizard")
                {
                    BossWizardController wizardController = (BossWizardController)touchObject.transform.GetComponent(typeof(BossWizardController));
                    wizardController.applyDamage(-5);
                    playerController.toungeSlap();
                }
                else if (touchObject.rigidbody && touchObject.tag != "Player")
                {
                    playerController.toungeSlap();
                }
                else if (touchObject.tag == "Player" && playerController.PUisAtomic)
                {
                    playerController.StartCoroutine(playerController.attachBomb());
                }
            }
        }
        else if (touchPhase == TouchPhase.Ended)
        {
            // On release, the jump button ends a held jump only while a jump is in progress.
            RaycastHit GUIHit;
            if (Physics.Raycast(cameraGUI.ScreenPointToRay(touchPosition), out GUIHit))
            {
                touchObject = GUIHit.collider.gameObject;
                if (touchObject && touchObject.tag == "jumpBtn")
                {
                    if (playerController.isJumping)
                    {
                        playerController.jumpBtnReleased();
                    }
                    yield break;
                }
            }
            if (guiOnly)
            {
                yield break;
            }
            // Any other release, outside guiOnly, calls toungeIsIn while the player is sliding.
            if (playerController.isSliding)
            {
                playerController.toungeIsIn();
            }
        }
    }
}

/*
 * Drives a Unity physics character: input callers make it jump, fly, fire a tongue spring, pick up
 * items, pause, die and load scenes. Start gathers scene references, hides the player from tagged
 * walls, starts blinking and a once-a-second ground check, and a frame later restores items from
 * the static GAMESTATE flags. FixedUpdate then runs the tongue spring while sliding, adds cape
 * lift while the jump button is held, and turns the body toward the ground or its flight path.
 * Each item lives in an instance flag, a GAMESTATE static and a material alpha, and the activate
 * and deactivate methods keep these three in step. Most methods use the references Start fills,
 * with no null checks.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerController : MonoBehaviour {
    //--------------------------
    // POWER UPS / PARTICLES
    //--------------------------
    public bool PUcanDoubleJump; //Shoes
	public bool PUcanFly; //Cape
	public bool PUisMagnetic; //Gloves
	public bool PUcanFreeze; //Helmet
	public bool PUisAtomic; //Goggle
	/// <summary>
	/// Bomb count. attachBomb spends it, each Goggles activation adds one, and every change in the
	/// activate, deactivate and remove methods copies it to GAMESTATE.PUGOGGLENUM.
	/// </summary>
	public int PUAtomicNum; //Goggle Num
	//PowerUps 
	private GameObject PUCape; 
	/// <summary>
	/// Taken by index from the mesh renderer in Start; alpha 1 shows the item on the model and
	/// alpha 0 hides it.
	/// </summary>
	private Material PUmaterialShoes;
	private Material PUmaterialGoggles;
	private Material PUmaterialGloves;

	//--------------------------
	// CONTROL VARIABLES
	//--------------------------
	public bool respawn = false; 
	public bool isControllable = true;
	public bool isGamePaused = false;
	public bool constentDamage = true;
	public bool isJumping = false;
	public bool jumpBtnIsHeld = false; 
	public bool useAccelerometer = true;
	public bool isSliding = false;
	/// <summary>
	/// Set true by landing triggers and collisions, false by jump; FixedUpdate aligns the body to
	/// the ground only while it is true.
	/// </summary>
	private bool isGrounded = true;
	public bool isDead = false;
	/// <summary>
	/// True while the cape lift runs; groundCheck skips its landing test then.
	/// </summary>
	private bool isFlying = false; 
	private bool isDragging = false;

	//--------------------------
	// CONTROLLER
	//--------------------------
	public Camera 		theCamera;	
	/// <summary>
	/// Where the tongue aims. Callers set it, toungeIsOut overwrites it from toungeTarget each
	/// physics step, and toungeSlapWater shifts it for the splash.
	/// </summary>
	public Vector3 		targetPoint; 
    private Vector3		accelerometerVec = Vector3.zero;
	private Vector3		moveDirection = Vector3.zero;
	public float 		speed = 4;
	public float		maxSpeed = 10;
	public float 		jumpPower = 10;
	public float		rotationSpeed = 10;
	private Vector3		viewPos; 
	/// <summary>
	/// Upper bound of the random upward impulse jumpButtonHeld adds per physics step.
	/// </summary>
	private float		flyingForce = 0.31f;
	private int 		springForce = 10;

	public SpringJoint 	springJoint; 
	public Transform 	toungeTarget; 
	public Transform 	tounge; 
	public SkinnedMeshRenderer toungeMesh;
	public GameObject 	splash;
	private PlayerStatus playerStatus;
	private GAMESTATE 	gameState;
    private LvManager 	levelManager;
	private ScreenManager screenManager;
	private Transform 	playerMesh;
	private GameObject  guiCroak; 
	private GameObject 	guiSplash;
	private GameObject  jumpBtn; 
    public GameObject 	shadow;
    public GameObject 	atomicBombObj;
    public Color[] 		colors = new Color[2];
	/// <summary>
	/// Without shoes the first jump passes at 1 and leaves 2, and the next is blocked because 2
	/// &gt; 1. With shoes the second passes at 2 and leaves 3, and the third is blocked because 3
	/// &gt; 2. jumpDown sets it back to 1.
	/// </summary>
	private int  		jumpCount = 1; //Init To know if this is the first or second jump 

	//--------------------------
	// SOUND
	//--------------------------
	public AudioClip 	jumpSound; 
	public AudioClip 	toungeSound;
	public AudioClip 	dripSound; 
	public AudioClip 	toungeHitSound; 
	public AudioClip	playerHitSound;
	public AudioClip	successSound; 
	public AudioClip	deathSound; 
	public AudioClip 	sinkSound;
	public AudioClip	coinSound;
	public AudioClip	buttonClick; 


	//--------------------------
	// STARTERS
	//--------------------------
    public IEnumerator Start(){
		//GET COMPONENTS
        playerStatus 	= GetComponent (typeof(PlayerStatus)) as PlayerStatus;
        gameState 		= FindObjectOfType(typeof(GAMESTATE)) as GAMESTATE;
        levelManager	= FindObjectOfType (typeof(LvManager)) as LvManager;

        // Each lookup here expects the named object to be in the scene, as later methods use these
        // references unchecked.
        screenManager	=  GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
		theCamera		= Camera.main;
		playerMesh 		= transform.Find("player-plop-v21:mesh");
		toungeTarget 	= GameObject.Find ("ToungeTarget").transform;

		PUCape 			= GameObject.Find("player-plop-v21:Layer3");
		jumpBtn 		= GameObject.FindWithTag("jumpBtn");

		guiSplash 		= GameObject.Find("gui-splash"); 
        guiCroak 		= GameObject.Find ("gui-croak"); 
        
		// Indices 2 to 4 depend on the mesh's material order; Blink, flash and Die use materials 0
		// and 1.
		PUmaterialShoes = playerMesh.renderer.materials[2];
		PUmaterialGloves= playerMesh.renderer.materials[3];
		PUmaterialGoggles= playerMesh.renderer.materials[4];
		
		//IGNORE COLLISION WITH THE INVISBLE WALLS
		GameObject[] enemyCollisionWalls = GameObject.FindGameObjectsWithTag("enemyCollisionWall");
	
		// The player passes through every object tagged enemyCollisionWall or invWallObjects; each
		// of them needs a collider for this call.
		for (var i = 0; i < enemyCollisionWalls.Length; i++){
			Physics.IgnoreCollision(enemyCollisionWalls[i].collider, collider); 
		}	
		
		GameObject[] wallObjects = GameObject.FindGameObjectsWithTag("invWallObjects");
		for (var j = 0; j < wallObjects.Length; j++){
			Physics.IgnoreCollision(wallObjects[j].collider, collider); 
		}
		
		//START ANIMATIONS 
		StartCoroutine(Blink());
		// The raycast landing test runs once a second, after a one-second delay; OnTriggerEnter
		// and OnCollisionEnter catch landings sooner.
		InvokeRepeating("groundCheck", 1, 1); 
		animation.Play("idle");
		
		// Restoring items waits one frame, so the GAMESTATE values are read after the other
		// objects' Start calls of that frame.
		yield return null;
		getPowerUpsFromGameState();
	}

	//--------------------------
	// UPDATE 
	//--------------------------	
	public void FixedUpdate(){	
		// While not controllable or paused, nothing moves, turns or changes animation here.
		if(!isControllable || isGamePaused) return; 
		float currentSpeed = rigidbody.velocity.magnitude; 
	
		
		if(isSliding)toungeIsOut();
		if(jumpBtnIsHeld && PUcanFly)jumpButtonHeld();
		
		
		// On the ground the body lies on the surface. In the air, faster than 1.51 units per
		// second, it turns toward its velocity.
		if(!isSliding || !isControllable){
			if(isGrounded){
				easeToRest();
			}else{
				if(currentSpeed > 1.51f){
					Vector3 rotationDirection = rigidbody.velocity.normalized;
					if(rotationDirection != Vector3.zero){
						// The Slerp fraction is the fixed timestep (for example 0.02), so the turn
						// moves about 2% of the way each step.
						rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, Quaternion.LookRotation(rotationDirection), Time.deltaTime);
					}
				}
			}				
		}
		
		// Idle is the fallback when none of the listed clips is playing, so one-shot clips such as
		// mouthClose finish first.
		if(!isDead && !isSliding && !isJumping && !animation["idle"].enabled && !animation["mouthClose"].enabled && !animation["jumpDown"].enabled && !animation["jumpDownClose"].enabled){
			animation.Play("idle"); 
		}
	}


	//--------------------------
	// UPDATE 
	//--------------------------	
	public void groundCheck(){
		if(!isFlying){
			RaycastHit hit;
			// A landing counts when ground is within 0.5 units below, vertical speed is between
			// -0.5 and 0.5 and jumpUp is still playing.
			if (Physics.Raycast (transform.position, -transform.up, out hit, 0.5f)) {
				if (rigidbody.velocity.y < 0.5f){
					if(rigidbody.velocity.y > -0.5f && animation["jumpUp"].enabled)
						StartCoroutine(jumpDown()); 	
				}			
			}		
		}
		
		//KILL PLAYER IF HE FALL BADLY 	
		if(transform.position.y < -10 && !isDead)StartCoroutine(sinkAndDie());
	}
	
	//--------------------------
	// ACTIVATE ACTIONS
	//--------------------------	
	public void activatePowerUp(string itemName){		
		//Shoes
		switch (itemName) {
			// An unknown item name changes nothing, but the GUI is still refreshed.
			case "Cape":
				PUcanFly = true;
				PUCape.active = true;
				GAMESTATE.PUCANFLY = true;
				break;
			case "Shoes":
				PUcanDoubleJump = true;
				Color shoesColor = PUmaterialShoes.color;
				shoesColor.a = 1;
				PUmaterialShoes.color = shoesColor;
				GAMESTATE.PUCANDOUBLEJUMP = true;
				break;
			case "Goggles":
				PUisAtomic = true;
				// Each Goggles activation adds one bomb, so repeated pickups stack.
				PUAtomicNum++;
				Color gogglesColor = PUmaterialGoggles.color;
				gogglesColor.a = 1;
				PUmaterialGoggles.color = gogglesColor;
				GAMESTATE.PUISATOMIC = true;
				GAMESTATE.PUGOGGLENUM = PUAtomicNum;
				break;
			case "Gloves":
				PUisMagnetic = true;
				Color glovesColor = PUmaterialGloves.color;
				glovesColor.a = 1;
				PUmaterialGloves.color = glovesColor;
				GAMESTATE.PUISMAGNETIC = true;
				break;
		}
		
		updatePUGUI(); 
	}
	
	
	//--------------------------
	// REMOVE COMPLETELY
	//--------------------------	
	public void removePowerUpCompletely(string itemName){
			switch (itemName) {
				
				//When it is needed to reset the Atomics
			case "Goggles":
				// Unlike deActivatePowerUp, this hides the goggles whatever the count.
				PUAtomicNum = 0; 
				PUisAtomic = false;
				Color gogglesColor = PUmaterialGoggles.color;
				gogglesColor.a = 0;
				PUmaterialGoggles.color = gogglesColor;
				GAMESTATE.PUISATOMIC = false;
				GAMESTATE.PUGOGGLENUM = PUAtomicNum;
				break;
			
			}
	}
	//--------------------------
	// DEACTIVATE
	//--------------------------		
	public void deActivatePowerUp(string itemName){
			//Shoes
		switch (itemName) {
				case "Cape":
					PUcanFly = false;
					PUCape.active = false;
					GAMESTATE.PUCANFLY = false;
					break;
				case "Shoes":
					PUcanDoubleJump = false;
					Color shoesColor = PUmaterialShoes.color;
					shoesColor.a = 0;
					PUmaterialShoes.color = shoesColor;
					GAMESTATE.PUCANDOUBLEJUMP = false;
					break;
					
				case "Goggles":
					// The goggles hide only when no bombs are left; otherwise only the saved count
					// is updated. For example, attachBomb with count 2 leaves 1, and the goggles
					// stay.
					if(PUAtomicNum < 1){
						PUisAtomic = false;
						Color gogglesColor = PUmaterialGoggles.color;
						gogglesColor.a = 0;
						PUmaterialGoggles.color = gogglesColor;
						GAMESTATE.PUISATOMIC = false;
						PUAtomicNum = 0; 
					}
					
					// Delete goggles UI
					GAMESTATE.PUGOGGLENUM = PUAtomicNum;
					break;
				case "Gloves":
					PUisMagnetic = false;
					Color glovesColor = PUmaterialGloves.color;
					glovesColor.a = 0;
					PUmaterialGloves.color = glovesColor;
					GAMESTATE.PUISMAGNETIC = false;
					break;
			}
		
		updatePUGUI(); 
	}
	
	//--------------------------
	// FROM GAMESTATE
	//--------------------------	
	//Simply look at object state and activate PU 
	public void getPowerUpsFromGameState(){
		if (GAMESTATE.PUCANFLY)activatePowerUp("Cape");
		else deActivatePowerUp("Cape");
		
		if (GAMESTATE.PUISMAGNETIC)activatePowerUp("Gloves");
		else deActivatePowerUp("Gloves");
		
		// The goggles also come back when only the count is positive. That way a saved count still
		// shows the goggles even when the flag was cleared. The count starts one below the saved
		// one, as activating adds one.
		if (GAMESTATE.PUISATOMIC || GAMESTATE.PUGOGGLENUM > 0){
			// A saved count of 3 sets 2 here, and activation raises it back to 3. A set flag with
			// a count of 0 starts at -1 and ends at 0.
			PUAtomicNum = GAMESTATE.PUGOGGLENUM - 1;
			activatePowerUp("Goggles");
		}
		else deActivatePowerUp("Goggles");
		
		if (GAMESTATE.PUCANDOUBLEJUMP)activatePowerUp("Shoes");
		else deActivatePowerUp("Shoes");
		
	}
	
	//--------------------------
	// UPDATE GUI 
	//--------------------------		
	public void updatePUGUI(){
		// Every PowerUpsGuiController in the scene refreshes itself from the new state.
		PowerUpsGuiController[] allPowerUpGuis = FindObjectsOfType(typeof(PowerUpsGuiController)) as PowerUpsGuiController[]; 
		foreach(PowerUpsGuiController gui in allPowerUpGuis){
			gui.UpdateGUI(); 
		}
	}

	//--------------------------
	// ATOMIC
	//--------------------------
	public IEnumerator attachBomb() {
	 // With bombs left, one is spawned at the player's pose. Four seconds later deactivation hides
	 // the goggles if the count has dropped below 1.
	 if(PUAtomicNum > 0){
		 PUAtomicNum--;
		 GameObject instantiatedBomb;
		 instantiatedBomb = Instantiate(atomicBombObj, transform.position, transform.rotation) as GameObject;
		 yield return new WaitForSeconds(4);
		 deActivatePowerUp("Goggles");
	 }
    }
    
    //--------------------------
	// JUMP 
	//--------------------------	
	public void jump(){
		// Limits jumps to one without shoes and two with them; see jumpCount.
		if(jumpCount > 2 || (!PUcanDoubleJump && jumpCount > 1))return; 
		
		isJumping = true;
		isGrounded = false;
		// While this stays true, FixedUpdate adds cape lift; jumpBtnReleased clears it.
		jumpBtnIsHeld = true;
		
		animation.Play("jumpUp");
		// The impulse is along the player's local up, so a tilted body jumps at an angle.
		rigidbody.AddRelativeForce(new Vector3(0, jumpPower, 0), ForceMode.Impulse);
		
		//Sound
		audio.clip = jumpSound;
		audio.Play();
		
		//GUI 
		var btnOffset = new Vector2(0.5f,0);
		// An x offset of 0.5 shows the pressed half of the button texture; jumpBtnReleased puts it
		// back to 0.
		jumpBtn.renderer.material.mainTextureOffset = btnOffset;
		
		//Counter Jumps and limit them 
		jumpCount++; 
	}
	
	/// <summary>
	/// Picks the landing clip by whether the tongue is out. After 0.2 seconds it clears the jump
	/// state, resets the button and resets the jump count.
	/// </summary>
	public IEnumerator jumpDown(){
		if(isJumping && isSliding)
			animation.Play("jumpDown");
		else if(isJumping && !isSliding)
			animation.Play("jumpDownClose"); 
		
		//Delay Down-Animation
		yield return new WaitForSeconds (0.2f); 
		isJumping = false; 
		// Landing ends flight even while the button is still held.
		jumpBtnReleased();
		
		//Reset count jumps
		jumpCount = 1;
		
	}
	
	//--------------------------
	// FLY
	//--------------------------	
	public void jumpBtnReleased(){
		jumpBtnIsHeld = false;
		isFlying = false; 
		
		//Reset btn ANI
		var btnOffset = new Vector2(0,0);
		jumpBtn.renderer.material.mainTextureOffset = btnOffset;
	}
	
	public void jumpButtonHeld(){
		isFlying = true; 
		
		viewPos = theCamera.WorldToViewportPoint(transform.position);
		// Lift applies only while falling and below the top of the viewport (y < 1), so the cape
		// slows the descent but cannot carry the player off the top of the screen.
		if(rigidbody.velocity.y < 0 && viewPos.y < 1){
			float random = Random.Range(0, flyingForce); 
			rigidbody.AddForce(new Vector3(0, random, 0), ForceMode.Impulse);	
		}
	}
	
	//--------------------------
	// TOUNGE
	//--------------------------	
	public void toungeSlap(){
		// A short tongue touch with no spring link; toungeIn retracts it after 0.25 seconds.
		isSliding = true;
		if(!isJumping)animation.Play("mouthOpen");
		toungeTarget.position = targetPoint;
		toungeMesh.enabled = true;
		audio.clip = toungeHitSound;
		audio.Play();	
		StartCoroutine(toungeIn());
	}
	
	public void toungeOut(){
		isSliding = true; 
		if(!isJumping)animation.Play("slide");
		toungeTarget.position = transform.position; 
		// The spring strength is set each physics step by toungeIsOut, through FixedUpdate, until
		// toungeIsIn zeroes it.
		springJoint.connectedBody = rigidbody; 		
		toungeTarget.position = targetPoint;
		audio.clip = toungeSound;
		audio.Play();
	}
	
	public void toungeSlapWater(){
		isSliding = true;
		toungeMesh.enabled = true;
		if(!isJumping)animation.Play("mouthOpen");
		toungeTarget.position = transform.position;
		toungeTarget.position = targetPoint;
		
		audio.clip = dripSound;
		audio.Play();
		
		// This changes targetPoint itself, and the shift stays until the next assignment.
		targetPoint.y = targetPoint.y + 0.5f;
		targetPoint.z = targetPoint.z - 1;
		GameObject splashInstance = Instantiate(splash, targetPoint, Quaternion.identity) as GameObject;
		splashInstance.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
		
		StartCoroutine(toungeIn());
	}
	
	public IEnumerator toungeIn(){		
		yield return new WaitForSeconds(0.25f); 
		toungeIsIn();	
	}
	
	/// <summary>
	/// Ends any tongue state. A zero spring and a null connectedBody leave no pull. Called after a
	/// slap, on death, on respawn, on a win and on pickups.
	/// </summary>
	public void toungeIsIn(){		
		isSliding = false; 
		toungeMesh.enabled = false; 
		if(!isJumping)animation.Play("mouthClose");
		springJoint.spring = 0; 
		springJoint.connectedBody = null;
	}
		
	
	/// <summary>
	/// Runs every physics step while sliding, and reads the target back from toungeTarget.
	/// </summary>
	public void toungeIsOut(){
		targetPoint = toungeTarget.position; 
		float toungeDistance = Vector3.Distance(targetPoint, transform.position);
		
		//Rotate 	
		if(rigidbody.velocity.magnitude > 1.2f){
			transform.LookAt(targetPoint);
		}else{
			easeToRest(); 
		}
		
		//Scale Tounge
		float toungeScale = 3 - toungeDistance; 
		if(toungeScale < 1)toungeScale = 1; 
		
		tounge.LookAt(targetPoint);
		tounge.localScale = new Vector3(toungeScale, toungeScale, toungeDistance - 0.1f);
		
		//Set Spring
		float normalSpring = toungeDistance;
		if(normalSpring < 2.5f)normalSpring = 2.5f;
		if(normalSpring > 4)normalSpring = 4;
		if(toungeDistance < 0.5f) normalSpring = 0; 
		
		springJoint.spring = normalSpring;
		
		if(!toungeMesh.enabled) toungeMesh.enabled = true;
	}
	
	//--------------------------
	// MOVE
	//--------------------------	
	public void easeToRest(){
		RaycastHit hit;
		Vector3 dir = transform.TransformDirection(-Vector3.up);
		Vector3 startDirection = transform.forward;
		
		if(Physics.Raycast(transform.position, dir, out hit, 1)){
			// Takes the normal part out of forward, so the body faces along the surface with its
			// up along the normal. Flat ground with normal (0,1,0) keeps forward (0,0,1) as it is.
			Vector3 normalDirection = startDirection - Vector3.Dot(startDirection, hit.normal) * hit.normal; 			
			transform.rotation = Quaternion.LookRotation(normalDirection, hit.normal);
		}
	}
	
	//--------------------------
	// LIFE
	//--------------------------
	public void LifeHit(){
		if(!isControllable)return;
		if(!constentDamage)return; 		
		// The damage coroutine runs on the PlayerStatus component.
		playerStatus.StartCoroutine(playerStatus.ApplyDamage(1)); 
	}
	
	/// <summary>
	/// Loops until the object is disabled or destroyed: offset 0.66 for 0.2 seconds, then 0 for 1.5
	/// seconds, a cycle of 1.7 seconds.
	/// </summary>
	public IEnumerator Blink(){
		while(true){
			Vector2 offset = new Vector2 (0, 0.66f);
			playerMesh.renderer.materials[0].mainTextureOffset = offset;
			yield return new WaitForSeconds (0.2f); 
			
			offset = new Vector2 (0, 0);
			playerMesh.renderer.materials[0].mainTextureOffset = offset;
			yield return new WaitForSeconds (1.5f); 	
		}	
	}
	
	/// <summary>
	/// Needs colors to hold at least two entries: colors[1] shows for 0.25 seconds, then colors[0]
	/// comes back.
	/// </summary>
	public IEnumerator flash(){		
		playerMesh.renderer.materials[0].color = colors[1]; 
		playerMesh.renderer.materials[1].color = colors[1];
		yield return new WaitForSeconds (0.25f);  
		playerMesh.renderer.materials[0].color = colors[0]; 
		playerMesh.renderer.materials[1].color = colors[0];
	}
	
	//--------------------------
	// DIE
	//--------------------------
	public IEnumerator sinkAndDie(){
		if(isDead || !isControllable)yield break; 
		
		rigidbody.velocity = Vector3.zero;
		
		if(sinkSound){
			audio.clip = sinkSound;
			audio.Play(); 
		}
		
		// With respawn set, the player returns after one second to (-2.5, 5, 0), and lives stay
		// the same. Otherwise the collider becomes a trigger, so the body falls through, and Die
		// runs.
		if(respawn){
			print("hroolo"); 
			yield return new WaitForSeconds (1); 
			StartCoroutine(flash());
			
			transform.position = new Vector3(-2.5f, 5.0f, 0);
			transform.rotation = Quaternion.identity; 
			isSliding = false;
			toungeIsIn();	
		}else{
			SphereCollider collider = GetComponent(typeof(SphereCollider)) as SphereCollider;
			collider.isTrigger = true;
			
			targetPoint = transform.position;
			targetPoint.y = targetPoint.y + 0.5f;
			GameObject splashInstance = Instantiate(splash, targetPoint, Quaternion.identity) as GameObject;
			
			guiSplash.animation.Play();
			StartCoroutine(Die());
		}
		
	}
	
	public void dieOnIce(){
		if(isDead || !isControllable)return; 
		
		if(deathSound){
			audio.clip = deathSound;
			audio.Play(); 
		}
		
		guiCroak.animation.Play(); 
		StartCoroutine(Die());
	}
	
	public IEnumerator Die(){
		// isDead is set before the first wait, so a second call from dieOnIce or sinkAndDie stops
		// here.
		if(isDead || !isControllable)yield break; 
		
		isDead = true; 
		isControllable = false;
		isJumping = false;
		jumpBtnIsHeld = false; 
		
		yield return new WaitForSeconds (0.25f);
		// Lives drop by one, and the level manager gets the new count.
		playerStatus.updateLives(-1);
		levelManager.playerDied((int)playerStatus.lives);
		
		// Detaching makes the player stop following any former parent.
		if(transform.parent != null)transform.parent = null;
		
		toungeIsIn();
		
		yield return new WaitForSeconds (1); 
		
		var offset = new Vector2 (0, 0.33f);
		// Material 1 is moved to offset 0.33; resartAtCheckPoint sets it back to 0.
		playerMesh.renderer.materials[1].mainTextureOffset = offset;
		
		//Reset
		deActivatePowerUp("Cape");
		deActivatePowerUp("Shoes");
		deActivatePowerUp("Gloves");
	}
	
	/// <summary>
	/// Returns to the active checkpoint, or to the origin if there is none, with full health and a
	/// solid collider. isControllable is not set here; in this class only unPauseGame sets it back
	/// to true.
	/// </summary>
	public void resartAtCheckPoint(){
		if(CheckPoint.activePoint != null){
			transform.position = CheckPoint.activePoint.transform.position;
		}else{
			transform.position = new Vector3(0, 0, 0);
		}
		
		animation.Play("idle");
		var offset = new Vector2 (0, 0);
		playerMesh.renderer.materials[1].mainTextureOffset = offset;
		
		playerStatus.updateHealth(100);
		
		transform.rotation = Quaternion.identity; 
		isDead = false; 
		rigidbody.useGravity = true; 
		
		SphereCollider collider = GetComponent(typeof(SphereCollider)) as SphereCollider;
		collider.isTrigger = false;
	}
	
	//--------------------------
	// COLLISION
	//--------------------------
	public void OnTriggerEnter(Collider other) {
		// The ground trigger counts as a landing only while falling and not yet grounded.
		if(other.gameObject.tag == "ground"){			
			if(rigidbody.velocity.y < 0 && !isGrounded){ 				
				isGrounded = true;
				StartCoroutine(jumpDown()); 
				return;
			}
		}else if(other.gameObject.tag == "collectable"){
			//If we're dragging something, release
			if(isDragging)toungeIsIn();
			isDragging = false; 
			
			audio.clip = coinSound;
			audio.PlayOneShot(coinSound);
			return; 
			
		}else if(other.gameObject.tag == "finishLine"){
			return; 
		}else if(other.gameObject.tag == "water") {
			// Water starts sinking only while the player has control.
			if(isControllable)StartCoroutine(sinkAndDie());
		}
	}
	
	public void OnCollisionEnter(Collision other) {
		// Touching these objects counts as a landing whatever the vertical speed.
		if(other.gameObject.tag == "destructable" || other.gameObject.tag == "enemyIcehead"){ 
			if(!isGrounded){ 				
				isGrounded = true;
				StartCoroutine(jumpDown()); 
			}
		}
	}

	//--------------------------
	// WIN 
	//--------------------------
	public void winLevel(){
		// Removes control and lets go of the tongue.
		isControllable = false; 
		
		if(isSliding)toungeIsIn();
		
		playWinAnimationSequence(); 
	}
	
	public void playWinAnimationSequence(){
		isGrounded = true; 
	}
	
	//--------------------------
	// Level Utilities
	//--------------------------	
	public void restartGame(){
		audio.clip = buttonClick;
		audio.Play(); 
		// GAMESTATE values are saved before the scene changes.
		gameState.savePlayerPrefs();
		
		Application.LoadLevel("TitleScreen"); 
	}
	
	public void restartLevel(){
		gameState.savePlayerPrefs(); 
		
		//Load Level Name Level
		int currentLevel = GAMESTATE.CURRENTLEVEL;
		
		// A CURRENTLEVEL outside 1 to 5 loads no scene.
		if(currentLevel == 1) Application.LoadLevel("LEVEL_1"); 
		else if(currentLevel == 2) Application.LoadLevel("LEVEL_1"); 
		else if(currentLevel == 3) Application.LoadLevel("LEVEL_1"); 
		else if(currentLevel == 4) Application.LoadLevel("LEVEL_1"); 
		if(currentLevel == 5) Application.LoadLevel("LEVEL_1"); 
	}
	
	public void loadLevelSelect(){
		int thisLevel = GAMESTATE.CURRENTLEVEL;
		
		// Levels 1 to 4 move CURRENTLEVEL up by one, set a GAMESTATE level flag, save and open the
		// selection screen. Level 5 goes to the title screen without saving.
		if(thisLevel == 1){  
			GAMESTATE.CURRENTLEVEL = 2;	
			GAMESTATE.LEVEL2ACTIVE = true;
			gameState.savePlayerPrefs();
			Application.LoadLevel("LevelSelectScreen"); 
		}else if(thisLevel == 2){
			GAMESTATE.CURRENTLEVEL = 3;	 	
			GAMESTATE.LEVEL3ACTIVE = true; 
			gameState.savePlayerPrefs();
			Application.LoadLevel("LevelSelectScreen"); 
		}else if(thisLevel == 3){
			GAMESTATE.CURRENTLEVEL = 4;		
			GAMESTATE.LEVEL4ACTIVE = true; 
			gameState.savePlayerPrefs();
			Application.LoadLevel("LevelSelectScreen"); 
		}else if(thisLevel == 4){
			GAMESTATE.CURRENTLEVEL = 5;	
			GAMESTATE.LEVEL6ACTIVE = true; 
			gameState.savePlayerPrefs();
			Application.LoadLevel("LevelSelectScreen"); 
		}else if(thisLevel == 5){
			Application.LoadLevel("TitleScreen"); 
		}
								
	}

	public void pauseToggle(){
		if(isGamePaused){
			StartCoroutine(unPauseGame());
		}else{
			pauseGame();
		}
	}
	
	/// <summary>
	/// Flips the pause flag without the pause screen. A resume resets stats but leaves
	/// isControllable as it is.
	/// </summary>
	public IEnumerator pauseToggleNoPauseScreen(){
		if(isGamePaused){
			isGamePaused = false; 
			audio.clip = buttonClick;
			audio.Play(); 
			playerStatus.resetStats();
			yield return new WaitForSeconds (0.1f);
		}else{
			audio.clip = buttonClick;
			audio.Play();
			isGamePaused = true; 
		}	
	}
	
	public void pauseGame(){
		// A second pause call does nothing, so the pause screen starts only once.
		if(isGamePaused)return;
		
		audio.clip = buttonClick;
		audio.Play();
		isGamePaused = true; 
		
		// The pause-screen coroutine runs on the ScreenManager.
		screenManager.StartCoroutine(screenManager.PauseScreenOn());
	}
	
	public IEnumerator unPauseGame(){
		isGamePaused = false; 
		screenManager.PauseScreenOff(); 
		// The listener volume goes back to 1 on resume.
		AudioListener.volume = 1;
		
		audio.clip = buttonClick;
		audio.Play(); 
		
		playerStatus.resetStats();
		// Control is given back on resume, but not to a dead player.
		isControllable = !isDead;		
		
		yield return new WaitForSeconds (0.1f);
	}
	
	public void gameOver() {
		Application.LoadLevel("GameOver"); 
	}
	
	//--------------------------
	// SHADOW
	//--------------------------	
	public void moveShadow(){
		// Uses the same projection as easeToRest, with a 10-unit ray. It puts the shadow on the
		// hit point, raised 0.01 so it sits just above the surface; with no hit the shadow stays
		// where it was.
		RaycastHit hit;
		Vector3 dir = transform.TransformDirection(-Vector3.up);
		Vector3 startDirection = transform.forward;
		
		if(Physics.Raycast(transform.position, dir, out hit, 10)){
			Vector3 normalDirection = startDirection - Vector3.Dot(startDirection, hit.normal) * hit.normal; 
			
			shadow.transform.rotation = Quaternion.LookRotation(normalDirection, hit.normal);
			shadow.transform.position = hit.point; 
			Vector3 shadowPosition = shadow.transform.position;
			shadowPosition.y = shadowPosition.y + 0.01f;
			shadow.transform.position = shadowPosition;
		}
	}
}

/*
 * Runs a snowball boss through repeating laughing, spinning, rolling and idle phases, each a
 * coroutine that calls setState on entry and sets switchReady when it ends. Update starts the next
 * phase only while switchReady is true. Start must run first because it caches the player status,
 * game state, camera, level manager and the spawn position. Nothing cycles until setUp starts the
 * first laugh. Hits arrive through applyDamage, and at zero health Die removes the boss's physics,
 * launches fireworks and tells the level manager the level is won.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossSnowBallController : MonoBehaviour {
		private GAMESTATE gameState;
		private bool isDead;
		private LvManager LevelScript;
		private CameraControllerMain cameraScript;
		public bool isStationary = false;
		public int smashPower = 10;
		public int health=100;
		public float spinSpeed = 3.0f;
		public float attackTimeDelta=5.0f;
		public float attackRotateSpeed=80.0f;
		public float rollSpeed=20.0f;
		public float jumpPower=50.0f;
		public float damageMin=3.0f;
		public float damageMax=20.0f;
		public float throwStrength=5.0f;
		public float throwHeight=1.0f;
		public float stateTimer;
		public GameObject snowBallContainer;
		public GameObject snowBallProjectile;
		public GameObject shadow;
		public GameObject target;
		private PlayerStatus playerStatus;
		/// <summary>
		/// Stays false until setUp has run once; it gates reSetUp and the stomp sound in
		/// OnTriggerEnter.
		/// </summary>
		private bool hasBeenActivated=false;
		public GameObject bossMesh;
		public Color[] colors = new Color[2];//0:main color, 1:hit color;
		public HealthBossGUIController healthController;
		private Vector3 defaultPosition;
		/// <summary>
		/// Update sets this true once attackTimer passes attackDelta, and resetAttackTimer clears
		/// it after each hit on the player.
		/// </summary>
		private bool canAttack=true;
		/// <summary>
		/// False during the half-second hit flash, so applyDamage ignores hits in that window.
		/// </summary>
		private bool isAttackable=true;
		private float attackTimer;
		public float attackDelta=1.0f;	
		/// <summary>
		/// setState clears this as a phase starts and the phase coroutine sets it when it finishes.
		/// </summary>
		private bool switchReady;
private bool isIdle=false;
private bool isLaughing=false;
private bool isRolling=false;
private bool isSpitting=false;
private bool isSpinning=false;
/// <summary>
/// Toggles between 0 and 1 so that laughs alternate with the other phases.
/// </summary>
private int stateCounter=0;

public ParticleEmitter deathBlast;
public ParticleEmitter spitBlast;
public GameObject bossDestroyedParticle;
		public AudioSource audioMain;
public AudioClip laughSound;
public AudioClip hitSound;//drag in
public AudioClip spinSound;
public AudioClip deathSound;
public AudioClip spitSound;
public AudioClip stompSound;
public AudioClip snowRollSound;
public AudioClip fireworksSound;
		public SnowBallMinionSpawnPoint[] minions;
		public GameObject miniMe;

public void Start () 
{
	playerStatus=target.GetComponent("PlayerStatus") as PlayerStatus;
	GameObject gameScriptObject = GameObject.Find("__GAMESTATE");
	gameState=gameScriptObject.GetComponent("GAMESTATE") as GAMESTATE;
	cameraScript=Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
	GameObject levelManagerObject = GameObject.Find("_LEVEL MGR");
	LevelScript = levelManagerObject.GetComponent("LvManager") as LvManager;

	defaultPosition = transform.position;
}

public void Update () 
{	
	// Once dead, phase switching and turning stop for good.
	if(isDead) return;
		attackTimer+=Time.deltaTime;
		if(attackTimer>attackDelta)
		{
			canAttack=true;
		}
		if(switchReady)
		{
			// Traced from the first laugh with stateCounter at 0, the phases run spin (or laugh),
			// laugh, roll, idle, then spin again. StartCoroutine runs the chosen phase up to its
			// first yield, so its setState clears switchReady before the next frame.
			if(isIdle || isLaughing)
			{
				if(stateCounter==1)
				{
					StartCoroutine(Roll());				
				}
				else
				{
					// Fewer than two objects tagged enemySnowball leads to a spin; two or more
					// leads to a laugh and sets the counter so that a roll follows.
					GameObject[] snowBalls = GameObject.FindGameObjectsWithTag("enemySnowball");
					int minionCount = snowBalls.Length;
					if(minionCount<2)
					{
						StartCoroutine(spinAttack());
					}
					else
					{
						StartCoroutine(laugh());
						stateCounter=1;
					}
				}	
			}
			else if(isRolling || isSpinning)
			{
				if(stateCounter == 1)
				{
					StartCoroutine(idle());
					stateCounter=0;
				}
				else
				{
					StartCoroutine(laugh());
					stateCounter=1;
				}
			}

		}

		// Turning toward the player is skipped while rolling so the rotation does not fight the
		// rolling physics, and while spinning so the spin is not undone.
		if(!isRolling && !isSpinning)
		{
			FacePlayer(target.transform.position,attackRotateSpeed);
		}

}
/// <summary>
/// Does nothing before the first activation; after that, setUp waits one second, moves the boss
/// back to its starting position and restores its health.
/// </summary>
public void reSetUp () 
{
	if(hasBeenActivated)
	{
		StartCoroutine(setUp());
	}
}
/// <summary>
/// On the first call, setUp starts the laugh that begins the phase cycle and shows the health bar.
/// On later calls it returns the boss to its starting spot. Both paths reset health to 100.
/// </summary>
public IEnumerator setUp()
{
		if(!hasBeenActivated)
		{
			StartCoroutine(laugh());
			switchReady=false;
			healthController.animateIn();			
		}
		else
		{
			yield return new WaitForSeconds(1);
			transform.position=defaultPosition;
		}
			health = 100;
			healthController.setHealth(health);
			hasBeenActivated=true;
}
public void stopAudio()
{
	audio.Pause();
	audioMain.Pause();
	audio.volume = 0;
	audioMain.volume = 0;
}
/// <summary>
/// Brings both sources back to the shared effects volume that stopAudio set to zero.
/// </summary>
public void startAudio()
{
	audio.Play();
	audioMain.Play();
	audio.volume = GAMESTATE.SFXVOLUME;
	audioMain.volume = GAMESTATE.SFXVOLUME;
}
/// <summary>
/// Turns toward the player for one second with a high-pitched laugh, then changes the face back and
/// lets Update move on.
/// </summary>
public IEnumerator laugh()
{
	if(isDead) yield break;
	setState("laughing");
	changeFace("laugh");
	audioMain.pitch=1.5f;
	audioMain.clip=laughSound;
	audioMain.Play();
		spawnMinions();
		float i=0;
		while(i<1.0f)
		{
            Vector3 targetPos = target.transform.position;
            // Flattening the target height keeps the turn about the vertical axis, so the boss
            // does not tilt.
            targetPos.y = transform.position.y;
            Quaternion targetDir = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation=Quaternion.Slerp(transform.rotation, targetDir, Time.deltaTime);
			i+=Time.deltaTime;
			yield return null;
		}
		switchReady=true;
		changeFace("default");
}
public IEnumerator spinAttack()
{
	if(isDead) yield break;
	setState("spinning");
	animation.Stop();
	audioMain.clip=spinSound;
	audioMain.Play();

	// Picks either spin direction with even odds.
	float randomDirection = Random.Range(0f,1f);
	int motionDirection=1;
	if (randomDirection >= 0.5f) {
		motionDirection=-1;
	}
	float i=0;
	while(i<3.0f)
		{
			// The rate grows with i/2, so the turn rate rises from 0 to 1.5 times spinSpeed over
			// three seconds; at i = 2 it equals spinSpeed.
			transform.Rotate(0, motionDirection*spinSpeed*Time.deltaTime*(i/2), 0);
			i+=Time.deltaTime;
			// Spits on frames whose count is a multiple of 60. This depends on frame rate: at 60
			// fps it is about once a second, or three spits per spin.
			if(Time.frameCount % 60 == 0)
			{
				StartCoroutine(Spit());
			}
			yield return null;
		}
	if(isDead) yield break;
	// Holds the phase for the length of the default animation clip before the next phase can
	// start.
	yield return new WaitForSeconds(animation.clip.length);
		switchReady=true;
}
/// <summary>
/// For five seconds the boss turns toward the player and pushes toward them with rollSpeed force
/// every frame, with an upward jumpPower impulse every 30th frame, which makes it hop.
/// </summary>
public IEnumerator idle(){
	if(isDead) yield break;
	setState("idle");
	float i=0;
	while(i<5.0f)
		{
            Vector3 targetPos = target.transform.position;
            targetPos.y = transform.position.y;
            Quaternion targetDir = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation=Quaternion.Slerp(transform.rotation, targetDir, Time.deltaTime);
			Vector3 direction;
			float distance;
			i+=Time.deltaTime;

			direction = (target.transform.position-transform.position).normalized;
      
            distance = Vector3.Distance(target.transform.position,transform.position);
			if(distance>=2.0f){
			}
			else{
				distance=2.0f;
			}
			// Checked each frame because Die destroys the rigidbody while this coroutine may still
			// be looping.
			if(!isDead) rigidbody.AddForce((direction)*rollSpeed);
			if(!isDead && Time.frameCount % 30 == 0)
			{
				rigidbody.AddForce(Vector3.up*jumpPower,ForceMode.Impulse);
			}

			yield return null;
		}
		switchReady=true;
}

/// <summary>
/// Pushes toward the player every frame for four seconds, then stops the rolling sound.
/// </summary>
public IEnumerator Roll()
{
if(isDead) yield break;
setState("rolling");
audioMain.clip=snowRollSound;
audioMain.Play();
	Vector3 direction;
	float distance;
	float i=0;
	while(i<4.0f)
		{
			i+=Time.deltaTime;
			direction = (target.transform.position-transform.position).normalized;
            distance = Vector3.Distance(target.transform.position,transform.position);
			if(distance>=2.0f){
			}
			else{
				distance=2.0f;
			}
			if(!isDead) rigidbody.AddForce((direction)*rollSpeed);
			yield return null;
		}
		switchReady=true;
		audioMain.Stop();
}

public void spawnMinions()
{
}
/// <summary>
/// The spit particles and isSpitting stay on for as long as throwSnowBall runs, about one and a
/// half seconds.
/// </summary>
public IEnumerator Spit()
{
isSpitting = true;
spitBlast.emit = true;
if(spitSound){
	audio.pitch=Random.Range(1f,1.5f);
	audio.clip = spitSound;
	audio.Play();
}
yield return StartCoroutine(throwSnowBall());
isSpitting = false;
spitBlast.emit = false;
}

public IEnumerator throwSnowBall()
	{
		changeFace("spit");
		// Throw speed scales with distance. At 4 units with the defaults, the local velocity is
		// (0, 4, 20) after the projectile faces the player.
		float throwPower = (transform.position-target.transform.position).magnitude;
		Vector3 startPosition = transform.position;
		// Spawns one unit below the boss's centre.
		startPosition.y -= 1;
		GameObject instantiatedProjectile = Instantiate(snowBallProjectile,startPosition,transform.rotation) as GameObject;
		instantiatedProjectile.transform.LookAt(target.transform.position);
		instantiatedProjectile.rigidbody.velocity = instantiatedProjectile.transform.TransformDirection(new Vector3(0,(throwPower*throwHeight),throwPower*throwStrength));
		// Keeps the projectile from hitting the boss itself or any collider tagged invWall.
		Physics.IgnoreCollision(instantiatedProjectile.collider,transform.transform.collider);
		ignoreCollision(instantiatedProjectile.collider,"invWall");
		yield return new WaitForSeconds(0.5f);
		changeFace("default");
		yield return new WaitForSeconds(1);
	}
	/// <summary>
	/// Shows a face by shifting the texture offset of the first material. Unknown names keep the
	/// zero offset, which is the same as the default face.
	/// </summary>
	public void changeFace(string face){
		Vector2 facePos=new Vector2();
		switch(face){
			case "spit":
				facePos = new Vector2(0.262f,0f);
				break;
			case "default":
				facePos = new Vector2(0,0);
				break;
			case "laugh":
				facePos = new Vector2(0.26f,0.745f);
				break;
			case "hit":
				facePos = new Vector2(0,0.745f);
				break;

		}
	bossMesh.renderer.materials[0].mainTextureOffset =facePos;
	}
	
	public void ignoreCollision(Collider objectMain,string tag)
	{
		GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject taggedObject in taggedObjects)
		{
			// Skips tagged objects with no Collider, and skips the boss.
			if(taggedObject.GetComponent("Collider") && taggedObject!=gameObject)
			{
				Physics.IgnoreCollision(objectMain,taggedObject.collider);
			}
		}
	}
	public void FacePlayer(Vector3 targetLocation,float rotateSpeed)
	{
		transform.rotation=Quaternion.Slerp(transform.rotation,
		Quaternion.LookRotation(target.transform.position - transform.position), 
		Time.deltaTime*rotateSpeed);
	}
	public IEnumerator fadeOut(float duration)
	{
		Color colorStart = bossMesh.renderer.materials[2].color;
		Color colorEnd = new Color(colorStart.r,colorStart.g,colorStart.b,0);
		float t = 0;
 
		// Materials 0 and 2 fade from material 2's colour to clear. Material 1 fades from material
		// 0's current colour, which is already fading.
		for (t = 0 ; t < duration ; t += Time.deltaTime) {
			bossMesh.renderer.materials[0].color = Color.Lerp(colorStart, colorEnd, t/duration);
			bossMesh.renderer.materials[2].color = Color.Lerp(colorStart, colorEnd, t/duration);
			bossMesh.renderer.materials[1].color = Color.Lerp(bossMesh.renderer.materials[0].color, colorEnd, t/duration);
			yield return null;
		}			
	}
	public IEnumerator removeMinions()
	{
		GameObject[] oldMinions = GameObject.FindGameObjectsWithTag("enemySnowball");
		foreach(GameObject minion in oldMinions)
		{
			SnowBallAIController oldMinionController = minion.transform.root.GetComponent("SnowBallAIController") as SnowBallAIController;
			if(oldMinionController)
			{
				// Each minion's Die runs on its own controller, found on the root of the tagged
				// object.
				oldMinionController.StartCoroutine(oldMinionController.Die());	
			}
		}
		yield return new WaitForSeconds(5);
		// Destroys this object five seconds later, unless Die has already destroyed it, which also
		// stops this coroutine.
		Destroy(gameObject);
	}
	/// <summary>
	/// amount is added to health, so damage must be negative. For example, health 10 with -15 gives
	/// -5, which is clamped to 0 and starts Die. The health bar gets the same amount, and the flash
	/// then blocks hits for half a second.
	/// </summary>
	public void applyDamage(int amount) 
	{
		if(isDead || !isAttackable) return;
		if(hitSound && isAttackable)
		{
			audio.clip=hitSound;    
			audio.Play();
		}
	    health += amount;
		if(health<=0 && !isDead)
		{
			health=0;		
	    	StartCoroutine(Die());
			
		}
		healthController.updateHealth(amount);
		StartCoroutine(flashBoss());
		
	}
	/// <summary>
	/// Tints materials 0 and 1 with colors[1] and shows the hit face, then restores colors[0];
	/// colors must hold at least two entries.
	/// </summary>
	public IEnumerator flashBoss()
	{
		isAttackable=false;
		changeFace("hit");
		bossMesh.renderer.materials[0].color=colors[1];
		bossMesh.renderer.materials[1].color=colors[1];	
			yield return new WaitForSeconds(0.5f);
				bossMesh.renderer.materials[0].color=colors[0];
		bossMesh.renderer.materials[1].color=colors[0];	
			isAttackable=true;
			changeFace("default");
	}
	/// <summary>
	/// Records the time of the change and clears switchReady, then sets exactly one of the four
	/// phase flags. An unknown name only clears switchReady.
	/// </summary>
	public void setState(string state)
	{
		float timeElapsed = Time.time - stateTimer;
		stateTimer = Time.time;
		switchReady=false;
		switch(state){
			case "idle":
			isIdle = true;
			isSpinning=false;
			isRolling=false;
			isLaughing=false;
			break;
			case "spinning":
			isIdle = false;
			isSpinning=true;
			isRolling=false;
			isLaughing=false;
			break;
			case "rolling":
			isIdle = false;
			isSpinning=false;
			isRolling=true;
			isLaughing=false;
			break;			
			case "laughing":
			isIdle = false;
			isSpinning=false;
			isRolling=false;
			isLaughing=true;
			break;
		}
	}
	public void resetAttackTimer()
	{
		canAttack=false;
		attackTimer=0;
	}
	public void allowAttack()
	{
		canAttack=true;
	}
	public IEnumerator Die()
	{
		// Setting this first stops Update, the phase coroutines and further damage while the death
		// sequence runs.
		isDead=true;
		Destroy(transform.root.GetComponent(typeof(SphereCollider)));
		Destroy(rigidbody);
		Destroy(shadow);
		audioMain.clip=deathSound;
		audioMain.Play();
		
		// Stands the boss and its container upright before the pop-up death animation plays.
		transform.eulerAngles = new Vector3(0,0,0);
		snowBallContainer.transform.eulerAngles = new Vector3(0,0,0);
		snowBallContainer.animation.Stop();
		snowBallContainer.animation.Play("snowBall-popUpAndDie");
		StartCoroutine(fadeOut(0.2f));
		
		GameObject bossDestroyedParticleInstance = Instantiate(bossDestroyedParticle,transform.position,transform.rotation) as GameObject; 
		StartCoroutine(removeMinions());
		playerStatus.updateScore(100);
		// Waits for every firework before the level is won.
		yield return StartCoroutine(blastFireworks());
		// Running on the level manager means destroying this boss on the next line does not stop
		// winLevel.
		LevelScript.StartCoroutine(LevelScript.winLevel());
		Destroy(gameObject);
	}

	/// <summary>
	/// Switches on each object tagged fireworks, 0.3 seconds apart, then waits one second. With
	/// four fireworks the wait is 1.2 + 1 = 2.2 seconds.
	/// </summary>
	public IEnumerator blastFireworks()
	{
		GameObject[] fireworks = GameObject.FindGameObjectsWithTag("fireworks");
		foreach(GameObject firework in fireworks)
		{
			yield return new WaitForSeconds(0.3f);
		((ParticleEmitter)firework.GetComponent(typeof (ParticleEmitter))).emit=true;
		audio.clip = fireworksSound;
		audio.Play();

		}				
		yield return new WaitForSeconds(1);
	}
public void spawnMiniMe()
{
		Vector3 groundPosition=transform.position;
		groundPosition.y -= 0.3f;
		RaycastHit hit;
		Vector3 down = transform.TransformDirection(-Vector3.up);
		// Casts up to 10 units along the boss's local down. If nothing is hit, the mini boss
		// appears 0.3 units below the boss centre.
		if (Physics.Raycast(transform.position, down,out hit, 10))
		{
			groundPosition=hit.point;
		}
		GameObject instantiatedMiniMe = Instantiate(miniMe,groundPosition,transform.rotation) as GameObject;

}


public void OnCollisionEnter (Collision collisionInfo) {

	if(collisionInfo.gameObject.tag=="Player")
	{
		// Player contact deals a random amount between damageMin and damageMax, at most once per
		// attackDelta seconds.
		if(canAttack)
		{
			collisionInfo.gameObject.SendMessage ("ApplyDamage", Random.Range(damageMin,damageMax));
			resetAttackTimer();
		}
	}
	else if(collisionInfo.gameObject.tag=="ground")
	{
		audio.clip = stompSound;
		audio.Play();
	}	
}
public void OnTriggerEnter(Collider collisionInfo)
{
	// Ground triggers make a stomp only after activation, so nothing sounds before the fight
	// starts.
	if(collisionInfo.gameObject.tag=="ground" && hasBeenActivated==true)
	{
		audio.clip = stompSound;
		audio.Play();
	}
}

}

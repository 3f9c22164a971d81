using UnityEngine;
using System.Collections;

[System.Serializable]
public class IceHead_AIController : MonoBehaviour
{
	private	GAMESTATE gameState;

	public	bool	marching			= false;	// flag set to true when enemies are marching up the path instead of attacking the player straight on.
	public	bool	isDummy				= false;
	public	float	maxVelocity			= 1;
	public	float	walkSpeed			= 2;
	public	float	rotateSpeed			= 30;
	public	float	attackSpeed			= 5;
	public	float	attackRotateSpeed	= 80;
	public	float	directionTraveltime	= 2;

	public	float	idleTime			= 0.5f;				// pause time between attacks
	public	float	attackDistance		= 5;				// Distance at which the monster will attack the player
	public	float	damageMin			= 3;					// Amount of damage the enemy does when it hits the player, min
	public	float	damageMax			= 20;					// Amount of damage the enemy does when it hits the player, max
	public	float	attackRadius		= 2.5f;				// Radius around the attack position within which the enemy can bite the player
	public	float	viewAngle			= 20;				// Distance in degrees from the front of the enemy that will track and attack the player
	public	float	attackTurnTime		= 1;				// Time in seconds that the enemy will spend turning toward the player before attacking
	public	Vector3	attackPosition		= new Vector3(0, 1, 0);	// Where the collider is in relation to the objects root position
	public	float	slamStrength		= 5;
	public	float	minTreasures		= 1;
	public	float	maxTreasures		= 5;
	public	GameObject	healthPrefab;
	public	GameObject	coinPrefab;

	private	bool	isAttacking			= false;
	private	float	lastAttackTime		= 0;				// The time the enemy last attacked the player
	private	float	nextPauseTime		= 0;
	private	float	timeToNewDirection	= 0;
	private	float	move				= 0;
 	
	public	Transform	target;
	public	GameObject	iceheadMesh;			// mesh for 3d object
	public	GameObject	iceheadBrows;			// brows mesh, needs to be separate for using multiple materials and fading out.
	private PlayerStatus	playerStatus;

	public	ParticleEmitter	snowBreath;
	public	AudioClip	biteSound;
	public	AudioClip	chatterSound;
	
	private	bool	isDead				= false;
	
	/// <summary>
	/// Runs Attack back to back until Die sets isDead, so each pass is one hunt-and-bite cycle.
	/// </summary>
	public IEnumerator Start()
	{
		animation.Play("walk");

		if(!target) target = GameObject.FindWithTag("Player").transform;
		playerStatus = FindObjectOfType(typeof(PlayerStatus)) as PlayerStatus;

		GameObject	gameStateObj = GameObject.Find("__GAMESTATE");
		gameState = gameStateObj.GetComponent("GAMESTATE") as GAMESTATE;		
		audio.volume = GAMESTATE.SFXVOLUME;

		// Halved before the first attack, so a marching enemy attacks at the reduced speed.
		if(marching) attackSpeed /= 2;

		while(!isDead)
			yield return StartCoroutine(Attack());
	}
	
	public IEnumerator Attack ()
	{
		if(isDead) yield break;
		isAttacking = true;
		animation.Play("walk");
		
		// Starting at zero with time at zero means the turn loop runs at least once whenever
		// attackTurnTime is above zero.
		float	angle = 0;
		float	time = 0;
		Vector3	direction;

		// Hunt player until close enough to attack

		// Turn toward player before moving to get a little more presence
		while(angle > viewAngle || !(time >= attackTurnTime) && !isDead)
		{
			time += Time.deltaTime;
			// FacePlayer returns zero while marching, so in that mode only the turn time ends this
			// loop.
			angle = Mathf.Abs(FacePlayer(target.position, attackRotateSpeed));
			
			// Ramps up the walk speed/weight as the character turns toward the target
			move = Mathf.Clamp01((90 - angle) / 90);
			// Facing the player drives the walk blend: 0 degrees gives weight and speed 1, 45
			// gives 0.5, 90 or more gives 0.
			animation["walk"].weight = animation["walk"].speed = move;
			if(marching)
				direction = transform.TransformDirection(Vector3.forward);
			else						
				direction = transform.TransformDirection(Vector3.forward * attackSpeed * move);
			
			// Force is only added while under maxVelocity, so the push tops out rather than
			// accelerating forever.
			if(rigidbody)
				if(rigidbody.velocity.magnitude < maxVelocity)
					rigidbody.AddForce(direction * 2);
			
			// Plays the chatter once every 20 frames, so the interval depends on frame rate.
			if(Time.frameCount % 20 == 0) // play chatter sound at semi-random interval
			{
				audio.clip = chatterSound;
				audio.pitch = Random.Range(1f, 1.05f);
				audio.Play();
			}
			yield return null;
		}
		
		bool	lostSight = false;
		while(!lostSight)
		{
			angle = FacePlayer(target.position, attackRotateSpeed);
			
			// when the player is out of the attack range
			// Stop tracking the player
			if(Mathf.Abs(angle) > viewAngle) lostSight = true;
		
			// Leaving the loop still reaches the flag reset at the end of Attack.
			if(lostSight) break; // Exit from the attack function to set flags back to false and allow walking again

			Vector3	location = transform.TransformPoint(attackPosition) - target.position;

			// if a second has passed since the last attack
			// and the player is within range and positioned in front of the monster
			// Attack
			if(Time.time > lastAttackTime + 1 && location.magnitude < attackRadius && !isDead)
			{
				// At this point you can play attack animations and sound effects
				animation.Play("mouthOpen");
				// The player can step away during this delay, so the distance is measured again
				// before damage is dealt.
				yield return new WaitForSeconds(0.2f);
				
				location = transform.TransformPoint(attackPosition) - target.position;
				if(location.magnitude < attackRadius)
				{
					if(!isDummy)
						target.SendMessage("ApplyDamage", Random.Range(damageMin, damageMax));
					animation.Play("mouthClose");
					
					if(biteSound)
					{
						audio.clip = biteSound;
						audio.Play();
					}
					
					lastAttackTime = Time.time;
				}
			}

			// Stop attacking when the player is out of the attack radius
			if(location.magnitude > attackRadius)
				break;

			// Stop attacking when the monster has slowed down
			if(rigidbody)
				if(rigidbody.velocity.magnitude < attackSpeed * .3f)
					break;

			yield return null;
		}
		isAttacking = false;
	}
	
	/// <summary>
	/// Returns the signed angle in degrees to the target before this frame's turn, positive to the
	/// right; the actual turn is limited to rotateSpeed per second.
	/// </summary>
	public float FacePlayer(Vector3 targetLocation, float rotateSpeed)
	{
		float	angle = 0;
		if(!marching)
		{
			// Find the direction that the player is from the monster
			Vector3	direction		= transform.InverseTransformPoint(targetLocation);
			// Convert that to an angle
			float	targetAngle		= Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
			// Use that to work out how much to rotate this update
			float	angleThisFrame	= rotateSpeed * Time.deltaTime;
			// Finally clamp that so the object can only rotate its angle per second and not overshoot
			float	clampedAngle	= Mathf.Clamp(targetAngle, -angleThisFrame, angleThisFrame);
			// With rotateSpeed 80 at 60 fps the body turns at most about 1.33 degrees this frame.
			transform.Rotate(0, clampedAngle, 0);
			angle = targetAngle;
		}
		return	angle;
	}
	
	public void turnAround ()
	{
		transform.Rotate(0, 180, 0);
	}

	/// <summary>
	/// Fades to the start color's RGB with zero alpha over duration seconds, using material slots 1
	/// and 2, so the mesh needs at least three materials.
	/// </summary>
	public IEnumerator fadeOut (float duration) {
		// fade out
		Color	colorStart = iceheadMesh.renderer.material.color;
		Color	colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 0);
		float	t = 0;
		
		t = 0;
		while(t < duration) {
			iceheadMesh.renderer.material.color = Color.Lerp(colorStart, colorEnd, t/duration);
			iceheadMesh.renderer.materials[1].color = Color.Lerp(colorStart, colorEnd, t/duration);
			// This slot lerps from its own current color each frame, so it fades faster than the
			// other two.
			iceheadMesh.renderer.materials[2].color = Color.Lerp(iceheadMesh.renderer.materials[2].color, colorEnd, t/duration);
			yield return null;
			t += Time.deltaTime;
		}
	}
	
	public void applyDamage(int amount) {
		StartCoroutine(Die());
	}
	
	/// <summary>
	/// isDead is set first so the Attack loop and Start stop launching new attacks.
	/// </summary>
	public IEnumerator Die() {
		isDead = true;

		// remove rigidbody, disable collider
		Destroy(rigidbody);
		((Collider)gameObject.GetComponent(typeof(Collider))).enabled = false;
		animation.Stop();
		animation.Play("popUpAndDie");
		
		// The fade runs alongside the death animation and lasts as long as its clip.
		StartCoroutine(fadeOut(animation.clip.length));

		if(!snowBreath.emit)
			snowBreath.emit = true;
			
		playerStatus.updateScore(100);
		
		// spawn items
		Vector3	itemLocation = gameObject.transform.position;
		// Float range: with 1 and 5 the count lands between 1 and 5, and the loop rounds a
		// fraction up, so 1 to 5 items drop.
		float	randTreasureCount = Random.Range(minTreasures, maxTreasures);
		for(int i = 0 ; i < randTreasureCount ; i++) {
			Vector3	randomItemLocation = itemLocation;
			// Integer Random.Range excludes the upper bound, so each offset is -1, 0 or 1.
			randomItemLocation.x += Random.Range(-1, 2);
			randomItemLocation.z += Random.Range(-1, 2);
			randomItemLocation.y = transform.position.y + .33f;
			
			Quaternion	randomRotation = Quaternion.Euler(0, Random.Range(0,360), 0);
			
			// The fifth item, when it drops, is health instead of a coin, so it only appears with
			// five drops.
			if(i == 4)
			{
				GameObject	healthInstance = Instantiate(healthPrefab, randomItemLocation, randomRotation) as GameObject;
				healthInstance.tag = "collectable";
			}
			else
			{
				GameObject	coinInstance = Instantiate(coinPrefab, randomItemLocation, randomRotation) as GameObject;
				coinInstance.transform.Find("coin container").animation.Play("collectable spawn");
				DistanceTrigger	coinController = coinInstance.GetComponent("DistanceTrigger") as DistanceTrigger;
				coinController.isSpawn = true;
				// Coins are spread 0.2 seconds apart, which delays the tutorial step and the final
				// destroy.
				yield return new WaitForSeconds(0.2f);
			}
		}

		if(isDummy)
		{
			TutorialController	tutorialController = (TutorialController)FindObjectOfType(typeof(TutorialController));
			tutorialController.StartCoroutine(tutorialController.NextTutorial());
		}
		
		// Waits a full clip length after spawning, so the object survives past the fade.
		yield return new WaitForSeconds(animation.clip.length);

		Destroy(gameObject);
	}
}

/*
 * Drives a snowball enemy that rolls toward a target (found by the "Player" tag if none is set)
 * using physics force. When it is slow and near the target it stops to lob projectiles, and on
 * death it drops treasure and removes itself. Start waits one second, then launches Roll, or
 * Attack for stationary enemies; Attack starts Spit, which starts throwSnowBall, which clears
 * isAttacking and restarts Roll. isAttacking, isSpitting and isDead are shared flags that the
 * coroutine loops poll each frame, and Die sets isDead so each loop ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SnowBallAIController : MonoBehaviour
{
	//Game State
	private GAMESTATE gameState = null;	
	//Physics Controls
	public bool rolling = false;
	public bool stationary = false;
	public bool useGravity = true;
	//Movement
	public float rollSpeed = 2f;	
	public float attackRotateSpeed = 80f;//Speed to rotate when facing target.	
	//Damage Settings
	public float damageMin = 3;	
	public float damageMax = 20;
	//Attack Settings
	public float attackRadius = 2.5f;	//Only attack when player is inside a certain sphere.
	public float spitRange = 20f;
	//stomp
	public float slamStrength = 5;
	//die drop
	public float minTreasures = 0;	
	public float maxTreasures = 1;
	public GameObject healthPrefab;
	public GameObject coinPrefab;	
	//Attack Parameters
	private bool isAttacking = false;	
	/// <summary>
	/// Time.time of the latest spit; Attack only spits again once attackTimeDelta seconds have
	/// passed since it.
	/// </summary>
	private float lastAttackTime = 0.0f;	
	//cool downs
	public float attackTimeDelta = 5f;
	private bool isSpitting = false;
	public Transform snowballMesh;
	public GameObject snowBallContainer;
	public GameObject snowBallProjectile;
	public float throwStrength = 5;
	public float throwHeight = 2;		
	//Die
	public ParticleEmitter deathBlast;	
	//Aquire Target
	public Transform target;
	//Player Status
	private PlayerStatus playerStatus;	
	//spit variables
	public AudioClip spitSound;
	private bool isDead;

	public virtual IEnumerator Start ()
	{

		//Aquire target on start if not set...
		if (!target)
			target = GameObject.FindWithTag ("Player").transform;
		playerStatus = target.GetComponent ("PlayerStatus") as PlayerStatus;
		GameObject gameStateObject = GameObject.Find("__GAMESTATE");
			gameState = gameStateObject.GetComponent(typeof(GAMESTATE)) as GAMESTATE;		
		audio.volume = GAMESTATE.SFXVOLUME;
		// The one-second pause delays all movement and attacks after spawning, and gravity is only
		// switched off after it.
		yield return new WaitForSeconds(1);
		//Start Default Coroutine
		if (!stationary)
			StartCoroutine(Roll());
		else
			StartCoroutine(Attack());
		//Set gravity off if this sone is not supposed to use gravity.
	    if (!useGravity && rigidbody) rigidbody.useGravity = false;		
	}

	public virtual void Update ()
	{
		// Rotation toward the target runs only while attacking or for stationary enemies, so a
		// rolling enemy is turned by physics alone.
		if (isAttacking || stationary)
			FacePlayer (target.transform.position, attackRotateSpeed);
	}

	public virtual void stopAudio ()
	{
		audio.Pause ();
	}
	
	public virtual void startAudio ()
	{
		audio.Play ();
	}

	
	//Default Behaviors/Actions
	public virtual IEnumerator Roll ()
	{
		if (isDead || stationary)
			yield break;
		Vector3 direction = new Vector3 ();
		float distance = new float ();
		// Ends when an attack begins or the enemy dies, checking both flags once per frame.
		while (!isAttacking && !isDead) {
			direction = (target.transform.position - transform.position).normalized;
			distance = Vector3.Distance (target.transform.position, transform.position);
			// Force is divided by distance, with distance held at no less than 2, so the push
			// never exceeds rollSpeed / 2: with rollSpeed 2, a target 8 units away gives 0.25 and
			// one 1 unit away gives 1.
			if (distance < 2)
				distance = 2;
			rigidbody.AddForce (direction * rollSpeed / distance);		
			yield return null;
		}
	}

	public virtual IEnumerator Attack ()
	{
		// The isAttacking guard keeps a second Attack coroutine from running alongside the first.
		if (isDead || isAttacking)
			yield break;
		isAttacking = true;
		float distance = new float ();		
		// For stationary enemies the loop keeps running after isAttacking drops, so they go on
		// spitting whenever the conditions hold.
		while ((stationary || isAttacking) && !isDead) {
			float speed = rigidbody.velocity.magnitude;			
			distance = Vector3.Distance (target.transform.position, transform.position);
			if (distance > attackRadius || speed > 1)
				isAttacking = false;
			// A spit needs the cooldown to have passed, no spit in progress, a speed under 1 and
			// the target inside spitRange.
			if (Time.time > (lastAttackTime + attackTimeDelta) && !isSpitting && speed < 1 && distance < spitRange)
				StartCoroutine (Spit ());		
			yield return null;
		}
	}

	public virtual IEnumerator Spit ()
	{
		isSpitting = true;
		snowBallContainer.animation.Play ("snowball-hopforspit");
		// Stamped before the 0.2 second wait so the Attack loop cannot start another Spit during
		// it.
		lastAttackTime = Time.time;
		if (spitSound) {
			audio.pitch = Random.Range (1f, 1.5f);
			audio.clip = spitSound;
			audio.Play ();
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine (throwSnowBall ());
		// Cleared right after the throw coroutine is started, and that coroutine goes on by
		// itself; while this flag is set, OnCollisionEnter ignores contact with the player.
		isSpitting = false;
	}	

	public virtual IEnumerator throwSnowBall ()
	{
		Vector2 textureOffset = new Vector2 (.262f, 0);
		snowballMesh.renderer.materials [0].mainTextureOffset = textureOffset;
		
		// Launch speed scales with distance: at 4 units with throwHeight 2 and throwStrength 5,
		// the local velocity is (0, 8, 20), applied along the projectile's forward axis once
		// LookAt aims it at the target.
		float throwPower = (transform.position - target.position).magnitude;	
		
		Vector3 instPosition = snowBallContainer.transform.position;
		instPosition.y = instPosition.y + 0.1f;
		
		//instantiate the object
		GameObject instantiatedProjectile = Instantiate (snowBallProjectile, instPosition, transform.rotation) as GameObject;
		
		instantiatedProjectile.transform.LookAt (target.position);
		instantiatedProjectile.rigidbody.velocity = instantiatedProjectile.transform.TransformDirection (new Vector3 (0, throwPower * throwHeight, throwPower * throwStrength));
		
		
		// Keeps the projectile from hitting its thrower or any collider tagged as an invisible or
		// enemy wall.
		if (transform.transform.collider)
			Physics.IgnoreCollision (instantiatedProjectile.collider, transform.transform.collider);				
			
			
		ignoreCollision (instantiatedProjectile.collider, "invWall");
		ignoreCollision (instantiatedProjectile.collider, "invWallObjects");
		ignoreCollision (instantiatedProjectile.collider, "enemyCollisionWall");

		// The throwing texture offset is reset after 0.5 seconds; after a further second the enemy
		// leaves attack mode and rolls again.
		yield return new WaitForSeconds(.5f);
		textureOffset = new Vector2 (0, 0);
		snowballMesh.renderer.materials [0].mainTextureOffset = textureOffset;		
		yield return new WaitForSeconds(1);
		isAttacking = false;
		StartCoroutine(Roll());
	}
	
	public virtual void ignoreCollision (Collider objectMain, string tag)
	{
		GameObject[] obstacles;
		obstacles = GameObject.FindGameObjectsWithTag (tag);

		foreach (GameObject obstacle in obstacles)
			if (obstacle.GetComponent ("Collider") && (obstacle != this.gameObject)) {
				Physics.IgnoreCollision (objectMain, obstacle.collider);				
			}

	}	
	
	
	//Orient the enemy to face a particular position.
	public virtual void FacePlayer (Vector3 targetLocation, float rotateSpeed)
	{
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.transform.position - transform.position), Time.deltaTime * rotateSpeed);
	}
	
	
	//Animations/Sounds/Effects	
	//Uses the renderer's material colors to fade all components to no alpha.
	public virtual IEnumerator fadeOut (float duration)
	{
		Color colorStart = snowballMesh.renderer.materials [1].color;
		Color colorEnd = new Color (colorStart.r, colorStart.g, colorStart.b, 0);
		float t = 0;
		// t/duration rises from 0 toward 1, and the loop stops once elapsed time reaches duration,
		// so the last frame drawn is just short of full transparency. Materials 0 and 1 both fade
		// from material 1's starting color, while material 2 is made transparent at once.
		for(t = 0; t < duration; ){
			snowballMesh.renderer.materials [1].color = Color.Lerp (colorStart, colorEnd, t / duration);
			snowballMesh.renderer.materials [0].color = Color.Lerp (colorStart, colorEnd, t / duration);
			snowballMesh.renderer.materials [2].color = colorEnd;
			yield return null;
			t += Time.deltaTime;
		}
	}	
	
	
	//Applies damage to the enemy.
	public virtual void applyDamage (int amount)
	{
		StartCoroutine(Die());
	}


	public virtual void die ()
	{	
		StartCoroutine(Die());
	}
	
	public virtual IEnumerator Die ()
	{
		// The isDead guard makes Die run only once, even when damage or die() arrives several
		// times.
		if (isDead)
			yield break;
		isDead = true;
		isAttacking = false;
		//Disable the collider
		transform.root.gameObject.GetComponent<Collider> ().enabled = false;
		// Removing the rigidbody and the collider stops physics on the body; Roll and Attack exit
		// on isDead.
		Destroy (rigidbody);
		transform.eulerAngles = new Vector3 (0, 0, 0);
		snowBallContainer.transform.eulerAngles = new Vector3 (0, 0, 0);
		snowBallContainer.animation.Stop ();
		snowBallContainer.animation.Play ("minisnowwball-die");
		StartCoroutine (fadeOut (0.2f));
		if (!deathBlast.emit)
			deathBlast.emit = true;
		playerStatus.updateScore (100);	
		Vector3 itemLocation = gameObject.transform.position;		
		// The float count is compared against an int counter, so 2.3 yields three drops (i = 0, 1,
		// 2) and 0.4 yields one.
		float randTreasureCount = Random.Range (minTreasures, maxTreasures);
		for (int i = 0; i < randTreasureCount; i++) {
			Vector3 randomItemLocation = itemLocation;
			// Integer Random.Range excludes the upper bound, so each offset is -1, 0 or 1.
			randomItemLocation.x += Random.Range (-1, 2);
			randomItemLocation.z += Random.Range (-1, 2);
			randomItemLocation.y = transform.position.y + 0.33f;
			//assign rotation of entire object to z axis randomly for variance
			Quaternion randomRotation = Quaternion.Euler (0, Random.Range (0, 360), 0);
			//instantiate the object
			if (i == 4) {
				//every 5th item is health (by default)
				GameObject healthInstance = Instantiate (healthPrefab, randomItemLocation, randomRotation) as GameObject;
				// Only the fifth drop (i == 4) is health, and it gets no spawn delay; coin drops
				// are spaced 0.2 seconds apart.
				healthInstance.tag = "collectable";
			} else {
				GameObject coinInstance = Instantiate (coinPrefab, randomItemLocation, randomRotation) as GameObject;
				
				coinInstance.transform.Find ("coin container").animation.Play ("collectable spawn");
				
				DistanceTrigger coinController = coinInstance.GetComponent (typeof(DistanceTrigger)) as DistanceTrigger;
				coinController.isSpawn = true;
				
				yield return new WaitForSeconds (0.2f);
			}
		}
	

		//Wait for a death animation/sound/effect to play.
		yield return new WaitForSeconds(animation.clip.length);
		//Destroy the enemygameObject and all of its parts.
		Destroy (transform.root.gameObject);
		yield break;
	}

	//Applies damage to player health when a collision occurs
	public virtual void OnCollisionEnter (Collision collisionInfo)
	{
		// While spitting, touching the player neither hurts it nor resets gravity; stationary
		// enemies reset gravity but deal no damage.
		if (collisionInfo.gameObject.tag == "Player" && !isSpitting) {
			if (!stationary)
				collisionInfo.gameObject.SendMessage ("ApplyDamage", Random.Range (damageMin, damageMax));
			//set our rigidbody back to use gravity instantly or else we bounce off the player
			rigidbody.useGravity = true;
		}
	}

	public virtual void Main ()
	{
	}
}

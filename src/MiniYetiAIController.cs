/*
 * Controls one mini-yeti enemy. Start resolves the player and its status, then keeps running
 * Attack, where the yeti turns toward the player at a limited rate and moves faster the more
 * directly it faces them, until isDead is set. isDead is set by explode, which hurts and knocks
 * back the player, or by Die, reached through applyDamage, which awards points and scatters
 * pickups. Both death paths check isDead first, so only the first one to run takes effect. In
 * marching mode the yeti never turns.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class MiniYetiAIController : MonoBehaviour
{
	//-------VARS started by lowercase- object base--------------
	GAMESTATE gameState;
	public bool marching; // if true mini-yetis do not change direction
	public float walkSpeed = 2f;
	public float rotateSpeed = 30f;
	public float attackSpeed = 5f;
	public float attackRotateSpeed = 80f;
	public float directionTraveltime = 2f;
	public float idleTime = 0.5f;
	public float attackDistance = 5f;
	public float damageMin = 3;
	public float damageMax = 20;
	public float attackRadius = 2.5f;
	public float viewAngle = 20f;
	public float attackTurnTime = 1f;
	public Vector3 attackPosition = new Vector3(0,1,0);
	public ParticleEmitter miniYetiExplostion;
	public float minTreasures;
	/// <summary>
	/// Die spawns between minTreasures + 1 and maxTreasures + 1 pickups.
	/// </summary>
	public float maxTreasures = 5;
	public GameObject healthPrefab;
	public GameObject coinPrefab;
	private bool isAttacking;
	float lastAttackTime;
	float nextPauseTime;
	public bool isDead;
	private float distanceToPlayer;
	float timeToNewDirection;
	public Transform target;
	public GameObject miniYetiMesh;
	private float move;
	private CharacterController characterController;
	private PlayerStatus playerStatus;
	public AudioClip squeekSound;
	public AudioClip explodeSound;
	//-------VARS started by Uppercase- any classes-----------
	//-------VARS ends-------------
	//^^^^^^^-----instance references end here----^^^^^^^^^^^
	public virtual IEnumerator Start()
	{
		if(!target)
			target = GameObject.FindWithTag("Player").transform;
		playerStatus = target.GetComponent("PlayerStatus") as PlayerStatus;
		var gameStateObj = GameObject.Find("__GAMESTATE");
		gameState = gameStateObj.GetComponent("GAMESTATE") as GAMESTATE;
		characterController = (CharacterController)(GetComponent(typeof(CharacterController)));
		audio.volume = GAMESTATE.SFXVOLUME;
		// Attack loops until the mini-yeti is dead, so this wait ends with its death and the code
		// after it runs only then.
		while(!isDead)
			yield return StartCoroutine(Attack());
		if(marching)
			attackSpeed = attackSpeed / 2;
	}
	public virtual IEnumerator Attack()
	{
		if(isDead)
			yield break;
		isAttacking = true;
		float angle = 0;
		float time = 0;
		while(!isDead)
		{
			time += Time.deltaTime;
			// FacePlayer returns the full angle to the target even though it only turns a clamped
			// step; the absolute value is 0 to 180.
			angle = Mathf.Abs(FacePlayer(target.position,attackRotateSpeed));
			// Speed falls off with angle: 0° gives 1, 45° gives 0.5 and 90° or more gives 0, so a
			// yeti with the player behind it turns in place before moving.
			move = Mathf.Clamp01((90-angle)/90);
			Vector3 direction;
			// Marching yetis go straight ahead at one unit per second, ignoring attackSpeed and
			// move, and FacePlayer returns 0 for them without turning.
			if(marching)
				direction = transform.TransformDirection(Vector3.forward);
			else
				direction = transform.TransformDirection(Vector3.forward * attackSpeed * move);
			if(characterController)
				characterController.SimpleMove(direction);
			// The squeak plays on frames whose count is a multiple of 20, with a slightly random
			// pitch.
			if(Time.frameCount % 20 == 0)
			{
				audio.clip = squeekSound;
				audio.pitch = Random.Range(1.0f,1.05f);
				audio.Play();
			}
			yield return null;
		}
	}
	public virtual float FacePlayer(Vector3 targetLocation,float rotateSpeed)
	{
		if(isDead)
			return 0;
		if(marching)
			return 0;
		Vector3 relative = transform.InverseTransformPoint(targetLocation);
		// Measured from local forward: a target straight to the right gives 90 and one straight
		// behind gives about ±180.
		float targetAngle = Mathf.Atan2(relative.x,relative.z) * Mathf.Rad2Deg;
		float angleThisFrame = rotateSpeed * Time.deltaTime;
		// With rotateSpeed 80 and a 0.02 s frame, the turn is limited to 1.6° that frame.
		float clampedAngle = Mathf.Clamp(targetAngle,-angleThisFrame,angleThisFrame);
		transform.Rotate(0,clampedAngle,0);
		return targetAngle;
	}
	public virtual void turnAround() //used by level 2 'Hard Balls' and level 3 'Braw all over me'
	{
		transform.Rotate(0,180,0);
	}
	public virtual IEnumerator fadeOut(float duration)
	{
		Color colorStart = miniYetiMesh.renderer.material.color;
		Color colorEnd = new Color(colorStart.r,colorStart.g,colorStart.b,0); 
		float t = 0;
		t = 0;
		while(t < duration)
		{
			miniYetiMesh.renderer.material.color = Color.Lerp(colorStart,colorEnd,t / duration);
			// Material slot 1 is faded from slot 0's starting colour, so both slots end up with
			// the same colour.
			miniYetiMesh.renderer.materials[1].color = Color.Lerp(colorStart,colorEnd,t / duration);
			yield return null;
			t += Time.deltaTime;
		}
	}
	public virtual IEnumerator explode()
	{
		if(isDead)
			yield break;
		// Setting isDead also ends Attack's loop, which lets Start's loop finish, and makes a
		// later Die call exit at once.
		isDead = true;
		audio.Stop();
		audio.clip = explodeSound;
		audio.Play();
		miniYetiExplostion.emit = true;
		miniYetiMesh.renderer.enabled = false;
		// The float Range gives damage between 3 and 20 with the default values.
		playerStatus.StartCoroutine(playerStatus.ApplyDamage(Random.Range(damageMin,damageMax)));
		Destroy(characterController);
		Destroy(miniYetiMesh);
		// The push comes from the yeti's position, with radius 3 and an upward modifier of 5, onto
		// the player's rigidbody.
		target.gameObject.rigidbody.AddExplosionForce(300, transform.position, 3.0F, 5.0F);
		// Waiting for the clip's length lets the explosion sound finish before the object that
		// plays it is destroyed.
		yield return new WaitForSeconds(audio.clip.length);
		Destroy(gameObject);
	}
	public virtual void applyDamage(int amount)
	{
		// The amount is ignored: any damage kills the mini-yeti.
		StartCoroutine(Die());
	}
	public virtual IEnumerator Die()
	{
		if(isDead)
			yield break;
		isDead = true;
		audio.Stop();
		audio.clip = explodeSound;
		audio.Play();
		miniYetiExplostion.emit = true;
		miniYetiMesh.renderer.enabled = false;
		Destroy(characterController);
		Destroy(miniYetiMesh);
		playerStatus.updateScore(100);
		Vector3 itemLocation = gameObject.transform.position;
		// This is a float: with minTreasures 0 and maxTreasures 5 it lies between 1 and 6, and the
		// loop below runs while i is less than it, so 2.3 spawns 3 items.
		float randTreasureCount = (Random.Range(minTreasures,maxTreasures))+1;
		for(var i = 0; i < randTreasureCount; i++)
		{
			Vector3 randomItemLocation = itemLocation;
			// The integer Range excludes the maximum, so this offset is -1, 0 or 1.
			randomItemLocation.x += Random.Range(-1,2);
			randomItemLocation.z += Random.Range(-1,2);
			randomItemLocation.y = transform.position.y + .33f;
			Quaternion randomRotation = Quaternion.Euler(0,Random.Range(0,360),0);
			// Only the fifth item is a health pickup, so one spawns only when the count is above
			// 4.
			if(i == 4)
			{
				GameObject healthInstance = Instantiate(healthPrefab,randomItemLocation,randomRotation) as GameObject;
				healthInstance.tag = "collectable";
			}
			else
			{
				GameObject coinInstance = Instantiate(coinPrefab,randomItemLocation,randomRotation) as GameObject;
				coinInstance.transform.Find("coin container").animation.Play("collectable spawn");
				DistanceTrigger coinController = coinInstance.GetComponent("DistanceTrigger") as DistanceTrigger;
				coinController.isSpawn = true;
				// The 0.2 s pause follows coins only, spacing their spawn animations.
				yield return new WaitForSeconds(0.2f);
			}
		}
		// The object, and the explosion sound it plays, stays for one more second before it is
		// destroyed.
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
}

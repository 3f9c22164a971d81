/*
 * Runs an enemy that waits until the target is within attackDistance, then turns toward it for
 * attackTurnTime seconds and throws a projectile. Start runs Idle and then Attack in an endless
 * loop as nested coroutines, so each phase finishes before the next one starts. throwSnowBall
 * hides the snowball in the hand and spawns a projectile whose speed grows with distance. It also
 * stops the projectile from colliding with the thrower and with objects tagged invWall.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SnowBallThrower : MonoBehaviour
{	
	public float attackDistance = 15f;
	public int damage = 1;
	public int attackRotateSpeed = 30;
	public float attackRadius = 2.5f;
	public float attackTurnTime = 1f;
	public Vector3 attackPosition = new Vector3(0, 1, 0);
	
	public GameObject snowBallProjectile;
	public float throwStrength = 5;
	public float throwHeight = 5;
	
	private bool isAttacking = false;
	private float lastAttackTime;
	private float nextPauseTime;
	
	private Vector3 distanceToPlayer;
	private float timeToNewDirection = 0;
	
	public Transform target;
	
	// Use this for initialization
	public virtual IEnumerator Start ()
	{	
		// FindWithTag returns null when no object has the Player tag, so reading .transform would
		// then throw.
		if (!target)
			target = GameObject.FindWithTag("Player").transform;
		
		animation["SnowBall-AttackIdle"].speed = 0.2f;
		
		while (true)
		{
			// Each yield waits for the nested coroutine to end, so Attack begins only once Idle
			// sees the target in range.
			yield return StartCoroutine_Auto (Idle ());
			yield return StartCoroutine_Auto (Attack ());
		}		
	}
	
	public virtual IEnumerator Idle (){
		
		while (true) {	
			// play idle
			if (animation["SnowBall-AttackAttack"].enabled == true)
				animation.Play("SnowBall-AttackReady");
			
			// This is recomputed every frame, and the loop exits on the first frame the distance
			// drops below attackDistance, for example 14.9 against the default of 15.
			distanceToPlayer = transform.position - target.position;
			
			if (distanceToPlayer.magnitude < attackDistance)
			{
				// attack player more
				
				break;
			}
			
			yield return null;			
		}
	}
	
	public virtual IEnumerator Attack (){
		if (animation["SnowBall-AttackAttack"].enabled == true)
			animation.Play("SnowBall-AttackReady");
		else if (!animation["SnowBall-AttackIdle"].enabled)
			animation.Play("SnowBall-AttackIdle");
		
		float time = 0;
		// The turn always lasts the full attackTurnTime, even if the enemy is already facing the
		// target.
		while ((time < attackTurnTime))
		{
			 SmoothRotation(target.position);
			 
			 time += Time.deltaTime;
			 yield return null;
		}
		
		Vector3 location = transform.TransformPoint(attackPosition) - target.position;
		// do attack anim
		if (Time.time > lastAttackTime)
		{
			isAttacking = true;
			lastAttackTime = Time.time;
			
			if (!animation["SnowBall-AttackAttack"].enabled)
				animation.Play("SnowBall-AttackAttack");
			
			StartCoroutine_Auto (throwSnowBall());
			// The thrower holds for the attack clip's length plus half a second before control
			// returns to Idle.
			yield return new WaitForSeconds (animation["SnowBall-AttackAttack"].length + 0.5f);
			
		}
		
		isAttacking = false;
	}
	
	public virtual void SmoothRotation(Vector3 targetPos){ 
	 	Quaternion rotation = Quaternion.LookRotation(targetPos - transform.position); 
	 	// The blend factor is deltaTime times attackRotateSpeed. At 60 fps and a speed of 30, that
	 	// is 0.5, which closes half of the remaining angle each frame. At 30 fps or slower the
	 	// factor reaches 1, and the enemy snaps straight to the target.
	 	transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * attackRotateSpeed); 
	} 
	
	public virtual  IEnumerator throwSnowBall ()
	{
		Transform snowBallInHand = transform.Find("snowball-v1:Layer1/Bone01  3/Bone02  3/Bone03  1/snowBallInHand");
		MeshRenderer snowBallInHandMesh = snowBallInHand.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		snowBallInHandMesh.enabled = false;
		
		// A target 10 units away gives a throwPower of 20, so the local velocity below is (0, 100,
		// 100) with the default height and strength.
		float throwPower = (transform.position - target.position).magnitude * 2;
		
		GameObject instantiatedProjectile  = Instantiate(snowBallProjectile, snowBallInHand.position, snowBallInHand.rotation) as GameObject; 
       	instantiatedProjectile.transform.LookAt(target.position);
		// After LookAt, local forward points at the target, and TransformDirection turns the local
		// up and forward parts into a world velocity.
		instantiatedProjectile.rigidbody.velocity = instantiatedProjectile.transform.TransformDirection( new Vector3(0, throwPower * throwHeight,throwPower * throwStrength));
       	Physics.IgnoreCollision(instantiatedProjectile.collider, transform.root.collider);	
		ignoreCollision(instantiatedProjectile.collider, "invWall");
		
		yield return new WaitForSeconds(0.5f);
		snowBallInHandMesh.enabled = true;
	}
	
	public virtual void ignoreCollision (Collider objectMain, string tag)
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag(tag);
		 foreach (GameObject go in gos){
			// The thrower's own object is skipped, and every other tagged object that has a
			// collider is excluded from collisions with objectMain.
			if (go.GetComponent("Collider")==true && go != gameObject) { 
				Physics.IgnoreCollision (objectMain, go.collider);
			}
		 }
	}
}

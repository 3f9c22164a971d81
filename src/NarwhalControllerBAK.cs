/*
 * Drives a boss enemy on a parent transform that faces and trails a target, fires horn projectiles
 * and cycles between taunt, idle and attack. applyDamage counts hits, and in continuous mode every
 * third accepted one runs hideAppear when isBOSS is set. hideAppear moves the parent to a random
 * arena point and sets switchReady, and FixedUpdate then picks the next state. setState keeps the
 * five state flags exclusive, and attack re-launches itself while canAttack and isAttacking hold,
 * so hide clearing canAttack ends an attack chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NarwhalControllerBAK : MonoBehaviour
{
	public GameObject waterSplash;
	public GameObject target;
	public bool isBOSS;
	public bool followPlayerX;
	public bool followPlayerZ;
	public bool facePlayer;
	public bool isBoss;
	private float rotateSpeed = 20;
	private bool isDead;
	public int health = 100;
	public float attackTimeDelta = 5;
	public float attackRotateSpeed = 80;
	public float damageMin = 3;
	public float damageMax = 20;
	public bool continousAttack;
	private int continousAttackLimit = 3;
	private int continousAttackNumber;
	public float projectileVelocity = 3;
	public GameObject blastProjectile;
	public GameObject bossMesh;
	/// <summary>
	/// Index 0 is the normal mesh color and index 1 the hit-flash color.
	/// </summary>
	public Color[] colors = new Color[2];
	public Collider theCollider;
	public GameObject horn;
	public HealthBossGUIController healthController;
	private bool canAttack = true;
	/// <summary>
	/// False while flashBoss runs, so hits during a flash are ignored.
	/// </summary>
	private bool isAttackable = true;
	private float idleTime = 3;
	private bool switchReady;
	private bool isIdle;
	private bool isTaunting;
	private bool isDiving;
	private bool isAttacking;
	private bool isHiding;
	/// <summary>
	/// Toggles between 0 and 1 so that exits from an attack alternate between taunt and idle.
	/// </summary>
	private int stateCounter;
	private Vector3 currentPosition;
	private Vector3 lastPosition;
	private float defaultPositionY;
	/// <summary>
	/// setupBoss reads index 1, so at least two entries are needed.
	/// </summary>
	public Transform[] arenaLocations;
	public AudioSource audioMain;
	public AudioClip laughSound;
	public AudioClip hitSound;
	public AudioClip screechSound;
	public AudioClip clickSound;

	public virtual void  Start ()
	{
		ignoreCollision(theCollider, "invWallObjects");
		defaultPositionY = transform.parent.transform.position.y;
	}

	public virtual void  FixedUpdate ()
	{

		if (!isDead) {
			if (isBOSS) {
				// Starting from setupBoss's taunt with stateCounter 0, successive switches give
				// attack, taunt, attack, idle, attack, taunt and so on.
				if (switchReady) {
					switchReady = false;
					canAttack = true;
					if (isIdle || isTaunting) {
						if (stateCounter == 1) {
							_ = StartCoroutine_Auto(attack());
						} else {
							_ = StartCoroutine_Auto(attack());
						}
					} else if (isDiving || isAttacking) {
						if (stateCounter == 1) {
							idle();
							stateCounter = 0;
						} else {
							taunt();
							stateCounter = 1;
						}
					}
				}
			}

			// Pins the parent to the height recorded in Start.
			Vector3 parentPosition = transform.parent.transform.position;
			parentPosition.y = defaultPositionY;
			transform.parent.transform.position = parentPosition;

			if (facePlayer) {
				FacePlayer(target.transform.position, rotateSpeed);
			}

			// Moves only when the target's x exceeds the last recorded x, so it trails a target
			// moving in +x but not one moving back. The factor 0.5 * Time.deltaTime is 0.01 at a
			// 0.02 s step, closing 1% of the gap per step.
			if (followPlayerX) {
				currentPosition = target.transform.position;
				if (currentPosition.x > lastPosition.x) {
					Vector3 followPositionX = transform.parent.transform.position;
					followPositionX.x = Mathf.Lerp(transform.parent.transform.position.x, target.transform.position.x, 0.5f * Time.deltaTime);
					transform.parent.transform.position = followPositionX;
					lastPosition = currentPosition;
				}
			}


			// Z follows both ways at twice the X rate. With X following on, lastPosition is
			// refreshed here each step, so the X check compares with the target's previous step.
			if (followPlayerZ) {
				if (!followPlayerX) {
					currentPosition = target.transform.position;
				}
				
				Vector3 followPositionZ = transform.parent.transform.position;
				followPositionZ.z = Mathf.Lerp(transform.parent.transform.position.z, target.transform.position.z, Time.deltaTime);
				transform.parent.transform.position = followPositionZ;
				lastPosition = currentPosition;
			}

		}
	}

	/// <summary>
	/// Restores full health on the GUI and turns on continuous attacks and following. It then
	/// places the parent at arenaLocations[1] and starts in taunt.
	/// </summary>
	public virtual void setupBoss()
	{
		isBOSS = true;
		continousAttack = true;
		continousAttackNumber = 0;
		health = 100;
		healthController.setHealth(health);
		healthController.animateIn();
		transform.localScale = new Vector3(1, 1, 1);

		followPlayerX = true;
		followPlayerZ = true;
		facePlayer = true;
		Vector3 placeMent = arenaLocations[1].position;
		transform.parent.transform.position = placeMent;
		taunt();
	}

	public virtual System.Collections.IEnumerator dive()
	{
		setState("diving");
		animation.Stop();
		animation.wrapMode = WrapMode.Once;
		animation.Play("dive");
		yield return new WaitForSeconds(0.5f);
		audio.clip = screechSound;
		audio.Play();
		audio.loop = false;
	}

	public virtual void  splashWater()
	{
		GameObject instantiatedSplash = Instantiate(waterSplash, transform.position, transform.rotation) as GameObject;
		// Turns the splash 90 degrees about Y; the splash's own rotation is discarded.
		instantiatedSplash.transform.rotation = Quaternion.Euler(0, 90, 0);
	}

	/// <summary>
	/// Each step re-checks isAttacking and canAttack, so a state change or hide during the
	/// half-second projectile hold or the one-second wait stops the chain.
	/// </summary>
	public virtual System.Collections.IEnumerator attack()
	{
		setState("attacking");
		animation.wrapMode = WrapMode.ClampForever;
		animation.Play("attackHornStart");
		if (isAttacking && canAttack) {
			yield return StartCoroutine_Auto(fireProjectile());
		}

		if (isAttacking && canAttack) {
			animation.Play("attackHornEnd");
		}

		if (continousAttack && canAttack && isAttacking) {
			animation.PlayQueued("idle");
			yield return new WaitForSeconds(1);
			if (canAttack && isAttacking) {
				redoAttack();
			}
		}
	}

	public virtual void  redoAttack()
	{
		_ = StartCoroutine_Auto(attack());
	}

	public virtual void  taunt()
	{
		setState("taunting");
		audio.clip = laughSound;
		audio.Play();
		audio.loop = true;
		animation.wrapMode = WrapMode.Once;
		animation.Play("taunt");
	}

	public virtual void  idle()
	{
		setState("idle");
		audio.clip = clickSound;
		audio.Play();
		audio.loop = false;
		animation.wrapMode = WrapMode.Once;
		animation.Play("idle");
	}

	/// <summary>
	/// The wait uses the length of the Animation component's default clip.
	/// </summary>
	public virtual System.Collections.IEnumerator hide()
	{
		canAttack = false;
		animation.Stop();
		animation.wrapMode = WrapMode.ClampForever;
		animation.PlayQueued("hide", QueueMode.PlayNow);
		yield return new WaitForSeconds(animation.clip.length);
	}

	public virtual System.Collections.IEnumerator appear()
	{
		animation.wrapMode = WrapMode.ClampForever;
		animation.PlayQueued("appear", QueueMode.PlayNow);
		yield return new WaitForSeconds(animation.clip.length);
	}

	/// <summary>
	/// Following stops so the parent doesn't drift while hidden. The int form of Random.Range
	/// excludes the upper bound, so any arena index can come up. switchReady is set last so the
	/// next state starts only once the boss is visible.
	/// </summary>
	public virtual System.Collections.IEnumerator hideAppear()
	{
		// hide
		followPlayerX = false;
		followPlayerZ = false;
		yield return StartCoroutine_Auto(hide());
		yield return new WaitForSeconds(2);
           
		// appear
		Vector3 placeMent = arenaLocations[UnityEngine.Random.Range(0, arenaLocations.Length)].position;
		transform.parent.transform.position = placeMent;
		yield return StartCoroutine_Auto(appear());
		followPlayerX = true;
		followPlayerZ = true;
		switchReady = true;
	}

	/// <summary>
	/// amount is added, so damage arrives negative: 100 plus -30 leaves 70. In continuous mode the
	/// third accepted hit hides the boss and resets the count.
	/// </summary>
	public virtual void  applyDamage(int amount)
	{
		if (!isAttackable) {
			return;
		}

		if (continousAttack) {
			
			continousAttackNumber = continousAttackNumber + 1;
			if (continousAttackNumber >= continousAttackLimit) {
				continousAttackNumber = 0;
				if (isBOSS) {
					_ = StartCoroutine_Auto(hideAppear());
				} else {
					_ = StartCoroutine_Auto(hide());
				}
			}
		}

		if (isDead || !isAttackable) {
			return;
		}

		if (hitSound && isAttackable) {
			audio.clip = hitSound;
			audio.Play();
			audio.loop = false;
		}

		health = health + amount;
		if (health <= 0 && !isDead) {
			health = 0;
			Die();
		}
		healthController.updateHealth(amount);
		_ = StartCoroutine_Auto(flashBoss());
		if (!continousAttack) {
			_ = StartCoroutine_Auto(hide());
		}
	}

	/// <summary>
	/// timer gains one frame's deltaTime per 0.2 s blink, so at 60 fps it takes three passes to
	/// reach 0.05. That gives about 0.6 s of blinking while the boss is immune.
	/// </summary>
	public virtual IEnumerator flashBoss()
	{

		isAttackable = false;
		float timer = 0;
		while (timer < 0.05f) {
			timer += Time.deltaTime;
			bossMesh.GetComponent<Renderer>().materials[0].color = colors[1];
			yield return new WaitForSeconds(0.1f);
			bossMesh.GetComponent<Renderer>().materials[0].color = colors[0];
			yield return new WaitForSeconds(0.1f);
		}
		isAttackable = true;
	}

	/// <summary>
	/// The factor is Time.deltaTime * rotateSpeed, so a speed of 20 at a 0.02 s step turns 40% of
	/// the remaining angle per call.
	/// </summary>
	public virtual void  FacePlayer(Vector3 targetLocation, float rotateSpeed)
	{
		transform.rotation = Quaternion.Slerp(transform.rotation,
			Quaternion.LookRotation(target.transform.position - transform.position), Time.deltaTime * rotateSpeed);
	}

	/// <summary>
	/// The direction is fixed at spawn and not normalized, so speed grows with distance: a target
	/// 10 units away with projectileVelocity 3 gives 30 units per second. Without a Rigidbody the
	/// projectile is never launched.
	/// </summary>
	public virtual IEnumerator fireProjectile()
	{
		GameObject instantiatedProjectile = Instantiate(blastProjectile, horn.transform.position, Quaternion.identity) as GameObject;
		Vector3 targetDirection = target.transform.position - horn.transform.position;
		Physics.IgnoreCollision(instantiatedProjectile.GetComponent<Collider>(), theCollider);
		ignoreCollision(instantiatedProjectile.GetComponent<Collider>(), "invWall");
		ignoreCollision(instantiatedProjectile.GetComponent<Collider>(), "invWallObjects");
		float timer = 0;
		while (timer < 0.5f) {
			instantiatedProjectile.transform.position = horn.transform.position;
			timer += Time.deltaTime;
			yield return null;
		}
		if (instantiatedProjectile.GetComponent<Rigidbody>()) {
			instantiatedProjectile.GetComponent<Rigidbody>().velocity = targetDirection * projectileVelocity;
		}
	}

	/// <summary>
	/// Any unknown string leaves all flags unchanged.
	/// </summary>
	public virtual void  setState(string state)
	{

		switch (state) {
			case "idle":
				isIdle = true;
				isAttacking = false;
				isDiving = false;
				isTaunting = false;
				isHiding = false;
				break;
			case "attacking":
				isIdle = false;
				isAttacking = true;
				isDiving = false;
				isTaunting = false;
				isHiding = false;
				break;
			case "diving":
				isIdle = false;
				isAttacking = false;
				isDiving = true;
				isTaunting = false;
				isHiding = false;
				break;
			case "taunting":
				isIdle = false;
				isAttacking = false;
				isDiving = false;
				isTaunting = true;
				isHiding = false;
				break;
			case "hiding":
				isIdle = false;
				isAttacking = false;
				isDiving = false;
				isTaunting = false;
				isHiding = true;
				break;
		}
	}

	/// <summary>
	/// Skips this object and tagged objects without a Collider, and only objects tagged at call
	/// time are affected.
	/// </summary>
	public virtual void  ignoreCollision(Collider objectMain, string tag)
	{
		var otherObjects = GameObject.FindGameObjectsWithTag(tag);

		foreach (var obj in otherObjects) {
			if (obj.GetComponent<Collider>() && obj != gameObject) {
				Physics.IgnoreCollision(objectMain, obj.GetComponent<Collider>());
			}
		}
	}

	public virtual void  Die()
	{
	}

	public void Main()
	{
	}
}

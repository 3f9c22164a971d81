/*
 * Runs a boss fight on a Unity object. Each frame, Update turns the boss toward target. Every five
 * seconds it either starts the next attack in a three-step cycle (falling rocks, wand lightning, a
 * fire ring) or, while the attacking flag is still set, plays a taunt or a taunt that spawns
 * minions. setState keeps three exclusive flags that Update and OnTriggerEnter read. applyDamage
 * changes health, flashes the boss and blocks hits for one second. Once health reaches zero it
 * starts Die, a timed sequence of camera fades, a mountain explosion and cleanup. Update does
 * nothing until setupBoss, run from Start or reSetupBoss, sets isActive.
 */
using System;
using Boo.Lang;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class BossWizardController : MonoBehaviour
{
	private GAMESTATE gameState;
	/// <summary>
	/// Set only by Die. Once true it stops Update, setupBoss, applyDamage, attack3, taunt and
	/// tauntAndSpawn.
	/// </summary>
	private bool isDead = false;
	public bool isActive = false;
	/// <summary>
	/// Set by setupBoss. reSetupBoss does nothing until this is true.
	/// </summary>
	private bool hasBeenActive = false;
	public int health = 100;
	public float spinSpeed = 3f;
	public float attackTimeDelta = 5f;
	public float attackRotateSpeed = 80f;
	public float damageMin = 3f;
	public float damageMax = 20f;
	public GameObject target;
	public PlayerStatus playerStatus;
	public GameObject bossContainer;
	public GameObject shadow;
	public ParticleEmitter wandEmitter;
	public GameObject ringOfFire;
	public LightningBolt lightning;
	public GameObject particles;
	public ParticleEmitter smokeParticles;
	public GameObject arggg;
	public GameObject bossMesh;
	public GameObject bossWand;
	/// <summary>
	/// Index 0 is the normal material colour and index 1 the hit-flash colour used by flashBoss.
	/// </summary>
	public Color[] colors = new Color[2];
	public RollingRock[] rockBombs;
	public GameObject miniMe;
	public YetiMinionSpawnPoint[] yetiMinions;
	public IceHeadMinionSpawnPoint[] iceHeadMinions;
	public SnowBallMinionSpawnPoint[] snowBallMinions;
	public HealthBossGUIController healthController;
	public ScoreGUIController scoreController;
	/// <summary>
	/// Gates contact damage in OnTriggerEnter. Update sets it again once attackTimer passes
	/// attackDelta.
	/// </summary>
	private bool canAttack = true;
	/// <summary>
	/// Cleared for the one second of flashBoss, so applyDamage takes effect at most once per flash.
	/// </summary>
	private bool isAttackable = true;
	private float idleTime = 3f;
	private float attackTimer = 0f;
	public float attackDelta = 1f;
	private bool switchReady = false;
	private bool isIdle = false;
	private bool isTaunting = false;
	private bool isAttacking = false;
	private int hitNumber = 0;
	/// <summary>
	/// Counts seconds. Update acts each time it passes 5.
	/// </summary>
	private float stateTimer = 0f;
	/// <summary>
	/// Names the next attack: 0 gives attack1, 1 gives attack2, 2 gives attack3. Update advances it
	/// as each attack starts.
	/// </summary>
	private int stateCounter = 0;
	/// <summary>
	/// Picks which minion kind spawnMinions handles next, cycling 0, 1, 2.
	/// </summary>
	private int minionCounter = 0;
	public AudioSource audioMain;
	public AudioClip laughSound;
	public AudioClip hitSound;
	public AudioClip deathSound;
	public AudioClip tauntSound;
	public AudioClip wandSound;
	public AudioClip ringSound;
	public AudioClip rumbleSound;
	public AudioClip minionSound;
	public AudioClip explosionSound;
	public AudioClip wizardDie;
	public Camera cameraMain;
	public Camera cameraBoss;
	public Camera cameraMountian;

	public virtual void Start()
	{
		(this).setupBoss();
	}

	public new virtual void Update()
	{
		if (this.isDead || !this.isActive)
		{
			return;
		}
		this.facePlayer();
		this.attackTimer = this.attackTimer + Time.deltaTime;
		// With attackDelta 1 and 60 frames per second, contact damage is allowed again after about
		// 60 frames.
		if (this.attackTimer > this.attackDelta)
		{
			this.canAttack = true;
		}
		this.stateTimer = this.stateTimer + Time.deltaTime;
		if (this.stateTimer > 5)
		{
			this.stateTimer = 0;
			// A new attack starts only when the last phase cleared isAttacking. attack1 to attack3
			// never clear it, so the tick after each attack plays a taunt instead, and that taunt
			// resets the flags.
			if (!this.isAttacking)
			{
				if (this.stateCounter == 0)
				{
					this.stateCounter = 1;
					this.StartCoroutine(this.attack1());
				}
				else
				{
					if (this.stateCounter == 1)
					{
						this.stateCounter = 2;
						this.StartCoroutine(this.attack2());
					}
					else
					{
						if (this.stateCounter == 2)
						{
							this.stateCounter = 0;
							this.StartCoroutine(this.attack3());
						}
					}
				}
			}
			else
			{
				if (this.isAttacking)
				{
					// The counter has already been advanced. A value of 1 means attack1 just ran
					// and a plain taunt follows; 2 or 0 means attack2 or attack3 ran, and
					// tauntAndSpawn follows. Restarting stateTimer at 1 or 2 makes the next tick
					// come after 4 or 3 seconds instead of 5.
					if (this.stateCounter == 1)
					{
						this.StartCoroutine(this.taunt());
						this.stateTimer = 1;
					}
					else
					{
						this.StartCoroutine(this.tauntAndSpawn());
						this.stateTimer = 2;
					}
				}
			}
			this.switchReady = false;
		}
	}

	public virtual void reSetupBoss()
	{
		// Keeps a boss that was never activated inactive when an outside reset calls this.
		if (!this.hasBeenActive)
		{
			return;
		}
		(this).setupBoss();
	}

	public virtual void setupBoss()
	{
		// A dead boss cannot be brought back by setup.
		if (this.isDead)
		{
			return;
		}
		this.hasBeenActive = true;
		(this).audioMain.loop = false;
		this.switchReady = false;
		this.isActive = true;
		(this).scoreController.animateOut();
		// Health and the health bar restart at 100 on every setup, not only the first.
		this.health = 100;
		(this).healthController.setHealth(this.health);
		(this).healthController.animateIn();
		// The first attack begins five seconds after setup, while the opening taunt plays.
		this.stateTimer = 0;
		this.animation.Play("wizard-float");
		(this).StartCoroutine(this.taunt());
		(this).lightning.stopLightning();
		this.cameraMain.enabled = true;
		this.cameraBoss.enabled = false;
	}

	public virtual void stopAudio()
	{
		(this).audio.Pause();
		(this).audioMain.Pause();
		(this).audio.volume = 0f;
		(this).audioMain.volume = 0f;
	}

	/// <summary>
	/// Both sources come back at GAMESTATE.SFXVOLUME, undoing the muting in stopAudio.
	/// </summary>
	public virtual void startAudio()
	{
		(this).audio.Play();
		(this).audioMain.Play();
		(this).audio.volume = GAMESTATE.SFXVOLUME;
		(this).audioMain.volume = GAMESTATE.SFXVOLUME;
	}

	public virtual IEnumerator attack1()
	{
		this.setState("attacking");
		this.bossContainer.animation.Stop();
		// PlayNow starts the clip at once rather than after the current one. The rock drops run
		// alongside it, and the out clip follows 1.25 seconds later.
		this.bossContainer.animation.PlayQueued("wizard-attack-rocks", QueueMode.PlayNow);
		(this).StartCoroutine(this.dropRockBombs());
		yield return new WaitForSeconds(1.25f);
		this.bossContainer.animation.PlayQueued("wizard-attack-rocks-out", QueueMode.PlayNow);
	}

	public virtual IEnumerator attack2()
	{
		this.setState("attacking");
		(this).audioMain.clip = this.wandSound;
		(this).audioMain.Play();
		this.bossContainer.animation.Stop();
		this.bossContainer.animation.PlayQueued("wizard-attackWandIn", QueueMode.PlayNow);
		// Waits for the length of this object's default animation clip, not the clip just started
		// on bossContainer. The lightning coroutine then runs on the lightning component's own
		// object.
		yield return new WaitForSeconds(this.animation.clip.length);
		(this).lightning.StartCoroutine(this.lightning.startLightning());
	}

	public virtual IEnumerator attack3()
	{
		if (this.isDead)
		{
			yield break;
		}
		this.setState("attacking");
		(this).ringOfFire.SendMessage("startRing");
		this.bossContainer.animation.Play("wizard-ring");
		this.animation.Play("wizard-spin");
		(this).audioMain.clip = this.ringSound;
		(this).audioMain.Play();
		yield return new WaitForSeconds(5);
		this.animation.Play("wizard-float");
	}

	public virtual IEnumerator teleport()
	{
		// Waits for the full two-second fade-out before moving to target's position. The
		// one-second fade-in is started without waiting for it.
		yield return (this).StartCoroutine(this.fadeOut(2));
		Vector3 targetPos = target.transform.position;
		this.transform.position = targetPos;
		(this).StartCoroutine(this.fadeIn(1));
	}

	public virtual void idle()
	{
		this.setState("idle");
		this.bossContainer.animation.Play("wizard-idle");
	}

	public virtual IEnumerator taunt()
	{
		if (this.isDead)
		{
			yield break;
		}
		this.setState("taunting");
		(this).audioMain.clip = this.tauntSound;
		(this).audioMain.Play();
		this.bossContainer.animation.PlayQueued("wizard-tauntLoop", QueueMode.PlayNow);
		// The taunt loop plays for 2.5 seconds, then the out clip replaces it.
		yield return new WaitForSeconds(2.5f);
		this.bossContainer.animation.PlayQueued("wizard-tauntOut", QueueMode.PlayNow);
	}

	public virtual IEnumerator tauntAndSpawn()
	{
		if (this.isDead)
		{
			yield break;
		}
		this.setState("taunting");
		(this).audio.clip = this.laughSound;
		(this).audio.Play();
		(this).audioMain.clip = this.minionSound;
		(this).audioMain.Play();
		this.bossContainer.animation.Play("wizard-minions");
		// Minions appear 1.25 seconds into the animation, and the boss goes idle one second after
		// that.
		yield return new WaitForSeconds(1.25f);
		(this).spawnMinions();
		yield return new WaitForSeconds(1);
		(this).idle();
	}

	public virtual void applyDamage(int amount)
	{
		if (this.isDead)
		{
			return;
		}
		if (!(this.isAttackable))
		{
			return;
		}
		// The extra isAttackable test always passes here, because the early return above has
		// already handled false. Only the presence of a hit clip decides whether it plays.
		if (this.hitSound && this.isAttackable)
		{
			(this).audio.clip = this.hitSound;
			(this).audio.Play();
		}
		// Amount is added, so only a negative amount lowers health. For example, health 100 with
		// amount -30 gives 70.
		this.health += amount;
		if (this.health <= 0 && !this.isDead)
		{
			// Health is clamped at 0. The health bar update and the flash still run on the killing
			// hit, and Die sets isDead at once so later calls return early.
			this.health = 0;
			(this).StartCoroutine(this.Die());
		}
		(this).healthController.updateHealth(amount);
		(this).StartCoroutine(this.flashBoss());
	}

	public virtual IEnumerator dropRockBombs()
	{
		(this).audio.clip = this.rumbleSound;
		(this).audio.Play();
		int i = 0;;
		int rockCount = this.rockBombs.Length;
		for(; i < rockCount; i++)
		{
			// Each rock aims at the player's position at the moment it drops. The random gap of 0
			// to 0.5 seconds makes later rocks follow a moving player.
			Vector3 nearPlayerPosition = target.transform.position;
			this.rockBombs[i].target.position = nearPlayerPosition;
			this.rockBombs[i].drop();
			yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.5f));
		}
	}

	public virtual void spawnMinions()
	{
		if (this.minionCounter == 0)
		{
			GameObject[] snowBalls = GameObject.FindGameObjectsWithTag("enemySnowball");
			// A wave spawns only if none of that kind is left, but the counter moves on either
			// way. For example, if snowballs remain, this turn spawns nothing and the next call
			// tries ice heads.
			if (snowBalls.Length == 0)
			{
				int i = 0;
				for(int count = this.snowBallMinions.Length; i < count; i++)
				{
					this.snowBallMinions[i].StartCoroutine(this.snowBallMinions[i].spawnMinion());
				}
			}
			this.minionCounter = 1;
		}
		else
		{
			if (this.minionCounter == 1)
			{
				GameObject[] iceHeads = GameObject.FindGameObjectsWithTag("enemyIcehead");
				if (iceHeads.Length == 0)
				{
					int i = 0;
					for(int count = this.iceHeadMinions.Length; i < count; i++)
					{
						this.iceHeadMinions[i].StartCoroutine(this.iceHeadMinions[i].spawnMinion());
					}
				}
				this.minionCounter = 2;
			}
			else
			{
				if (this.minionCounter == 2)
				{
					GameObject[] miniYetis = GameObject.FindGameObjectsWithTag("miniYeti");
					if (miniYetis.Length == 0)
					{
						int i = 0;
						for(int count = this.yetiMinions.Length; i < count; i++)
						{
							this.yetiMinions[i].StartCoroutine(this.yetiMinions[i].spawnMinion());
						}
					}
					this.minionCounter = 0;
				}
			}
		}
	}

	public virtual void destroyMinions()
	{
		// Minions are found by tag and told to "die" by message. removeMinions instead finds them
		// by component type.
		GameObject[] snowBalls = GameObject.FindGameObjectsWithTag("enemySnowball");
		GameObject[] iceHeads = GameObject.FindGameObjectsWithTag("enemyIcehead");
		GameObject[] miniYetis = GameObject.FindGameObjectsWithTag("miniYeti");
		int snowBallIndex = 0;
		for(int count = snowBalls.Length; snowBallIndex < count; snowBallIndex++)
		{
			snowBalls[snowBallIndex].SendMessage("die");
		}
		int iceHeadIndex = 0;
		for(int count = iceHeads.Length; iceHeadIndex < count; iceHeadIndex++)
		{
			iceHeads[iceHeadIndex].SendMessage("die");
		}
		int miniYetiIndex = 0;
		for(int count = miniYetis.Length; miniYetiIndex < count; miniYetiIndex++)
		{
			miniYetis[miniYetiIndex].SendMessage("die");
		}
	}

	public virtual void setState(string state)
	{
		// Any other string leaves all three flags unchanged.
		switch(state)
		{
			case "idle":
			{
				this.isIdle = true;
				this.isAttacking = false;
				this.isTaunting = false;
				break;
			}
			case "attacking":
			{
				this.isIdle = false;
				this.isAttacking = true;
				this.isTaunting = false;
				break;
			}
			case "taunting":
			{
				this.isIdle = false;
				this.isTaunting = true;
				this.isAttacking = false;
				break;
			}
		
		}
	}

	public virtual IEnumerator flashBoss()
	{
		// Hits are ignored for the one second the hit colour is shown.
		this.isAttackable = false;
		(this).bossMesh.renderer.materials[0].color = this.colors[1];
		yield return new WaitForSeconds(1);
		(this).bossMesh.renderer.materials[0].color = this.colors[0];
		this.isAttackable = true;
	}

	public virtual IEnumerator fadeOut(float duration)
	{
		// Both materials blend from material 0's starting colour toward the same colour with alpha
		// 0. For example, with duration 2 at t = 1, alpha is half its starting value.
		Color colorStart = (this).bossMesh.renderer.materials[0].color;
		Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 0f);
		float t = 0f;
		for(t = 0f; t < duration; t += Time.deltaTime)
		{
			(this).bossMesh.renderer.materials[0].color = Color.Lerp(colorStart, colorEnd, t / duration);
			(this).bossMesh.renderer.materials[1].color = Color.Lerp(colorStart, colorEnd, t / duration);
			yield return null;
		}
	}

	public virtual IEnumerator fadeIn(float duration)
	{
		// Works like fadeOut, but blends alpha toward 1 from material 0's current colour.
		Color colorStart = (this).bossMesh.renderer.materials[0].color;
		Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 1f);
		float t = 0f;
		for(t = 0f; t < duration; t += Time.deltaTime)
		{
			(this).bossMesh.renderer.materials[0].color = Color.Lerp(colorStart, colorEnd, t / duration);
			(this).bossMesh.renderer.materials[1].color = Color.Lerp(colorStart, colorEnd, t / duration);
			yield return null;
		}
	}

	public virtual void removeMinions()
	{
		// Finds minions by their AI component and starts each one's own Die coroutine on that
		// minion.
		SnowBallAIController[] snowBalls = ((SnowBallAIController[])UnityEngine.Object.FindObjectsOfType(typeof(SnowBallAIController)));
		IceHead_AIController[] iceHeads = ((IceHead_AIController[])UnityEngine.Object.FindObjectsOfType(typeof(IceHead_AIController)));
		MiniYetiAIController[] miniYetis = ((MiniYetiAIController[])UnityEngine.Object.FindObjectsOfType(typeof(MiniYetiAIController)));
		int snowBallIndex = 0;
		for(int count = snowBalls.Length; snowBallIndex < count; snowBallIndex++)
		{
			snowBalls[snowBallIndex].StartCoroutine(snowBalls[snowBallIndex].Die());
		}
		int iceHeadIndex = 0;
		for(int count = iceHeads.Length; iceHeadIndex < count; iceHeadIndex++)
		{
			iceHeads[iceHeadIndex].StartCoroutine(iceHeads[iceHeadIndex].Die());
		}
		int miniYetiIndex = 0;
		for(int count = miniYetis.Length; miniYetiIndex < count; miniYetiIndex++)
		{
			miniYetis[miniYetiIndex].StartCoroutine(miniYetis[miniYetiIndex].Die());
		}
	}

	public virtual void disableLevelEnemeys()
	{
		// Switches off every snowball spawn point first, then destroys the snowballs already
		// tagged in the scene.
		SnowBall_SpawnPoint[] snowBallArray = ((SnowBall_SpawnPoint[])UnityEngine.Object.FindObjectsOfType(typeof(SnowBall_SpawnPoint)));
		int snowBallArrayLength = snowBallArray.Length;
		int snowBallArrayCounter;
		for(snowBallArrayCounter = 0; snowBallArrayCounter < snowBallArrayLength; snowBallArrayCounter++)
		{
			snowBallArray[snowBallArrayCounter].isActive = false;
		}
		GameObject[] snowBalls = GameObject.FindGameObjectsWithTag("enemySnowball");
		int i = 0;
		for(int count = snowBalls.Length; i < count; i++)
		{
			GameObject.Destroy(snowBalls[i]);
		}
	}

	public virtual IEnumerator Die()
	{
		// Set first, so Update, applyDamage and the attack coroutines stop while the sequence
		// runs.
		this.isDead = true;
		(this).audioMain.Play();
		(this).audioMain.loop = false;
		(this).audioMain.clip = this.wizardDie;
		(this).audioMain.Play();
		(this).playerStatus.cameraManager.fadeToMountain();
		MountianExplode mountian = ((MountianExplode)UnityEngine.Object.FindObjectOfType(typeof(MountianExplode)));
		mountian.enabled = true;
		mountian.StartCoroutine(mountian.Explode());
		// About 2 seconds after the explosion starts, the arggg object replaces the boss visuals.
		yield return new WaitForSeconds(2);
		this.arggg.SetActive(true);
		this.bossMesh.SetActive(false);
		this.shadow.SetActive(false);
		this.bossWand.SetActive(false);
		this.smokeParticles.gameObject.active = false;
		this.particles.SetActive(false);
		// Half a second later the score is recorded and the camera fades back to main. After 3
		// more seconds the level enemies, ring, lightning and minions are cleared and the boss
		// visuals are restored.
		yield return new WaitForSeconds(0.5f);
		(this).playerStatus.recordSceneScore();
		(this).playerStatus.cameraManager.fadeToMain();
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(2);
		(this).disableLevelEnemeys();
		(this).bossMesh.SetActive(true);
		(this).scoreController.animateIn();
		(this).ringOfFire.SendMessage("stopRing");
		(this).lightning.stopLightning();
		this.removeMinions();
		this.shadow.SetActive(true);
		this.bossWand.SetActive(true);
		this.particles.SetActive(true);
		this.smokeParticles.gameObject.active = true;
	}

	public virtual void resetAttackTimer()
	{
		// After contact damage, another hit needs attackDelta seconds, counted in Update, before
		// canAttack is true again.
		this.canAttack = false;
		this.attackTimer = 0f;
	}

	public virtual void allowAttack()
	{
		this.canAttack = true;
	}

	public virtual void facePlayer()
	{
		Vector3 lookPos = target.transform.position;
		// Setting the height to the boss's own makes the turn horizontal only.
		lookPos.y = this.transform.position.y;
		Quaternion rotation = Quaternion.LookRotation(this.transform.position - lookPos);
		// Each frame the rotation moves a fraction of about Time.deltaTime toward the target
		// rotation, so the turn eases in rather than snapping.
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// The player takes contact damage only while the boss is attacking and its attack timer
		// allows a hit. The damage is 20 per hit, run as a coroutine on playerStatus.
		if (other.gameObject.tag == "Player" && this.isAttacking && this.canAttack)
		{
			(this).playerStatus.StartCoroutine(this.playerStatus.ApplyDamage(20));
			(this).resetAttackTimer();
		}
	}

	public virtual void Main()
	{
	}
}

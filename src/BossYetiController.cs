/*
 * Runs a yeti boss fight: once setupBoss activates it, Update turns the boss toward the target
 * every frame and, every four seconds, alternates between an attack and a taunt. The attacks
 * stomp, smash and killerBreath set the attacking flag. Together with canAttack, that flag gates
 * the contact damage dealt by OnTriggerEnter and rawrBreathHit. Taunts clear the flag and may
 * spawn minions. applyDamage adjusts health and the health bar, then starts a one-second flash
 * during which further hits are ignored. At zero health, Die awards the bonus, removes minions,
 * plays fireworks, fades the boss and starts the level manager's win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BossYetiController : MonoBehaviour{
	private GAMESTATE gameState;
	private bool isDead= false;
	public bool isActive = false;
	public CameraControllerMain cameraScript;
	public CameraControllerCircle cameraCircle;
	private LvManager LevelScript;
	public int health = 100;
	public float spinSpeed = 3;
	public float attackTimeDelta = 5;
	public float attackRotateSpeed = 80;
	public float damageMin = 3;
	public float damageMax = 20;
	public GameObject target;
	public PlayerStatus playerStatus;
	public GameObject bossContainer;
	public GameObject shadow;
	public GameObject rawrBreath;
	public ParticleEmitter rawrEmitter;
	public ParticleEmitter deathBlast;
	public GameObject bossMesh;
	/// <summary>
	/// Index 0 is the normal tint and index 1 the hit-flash tint, applied to the first two
	/// materials of bossMesh, so both arrays need at least two entries.
	/// </summary>
	public Color[] colors = new Color[2];
	public HealthBossGUIController healthController;
	/// <summary>
	/// Cleared after each hit on the player and set again by Update once attackTimer exceeds
	/// attackDelta, so with the default delta the player takes at most one hit per second.
	/// </summary>
	private bool canAttack= true;
	/// <summary>
	/// False during the one-second flashBoss window, so applyDamage ignores hits that land during
	/// the flash.
	/// </summary>
	private bool isAttackable= true;
	private float idleTime = 3;
	private float attackTimer= 0;
	public float attackDelta = 1;
	private bool switchReady = false;
	private bool isIdle = false;
	private bool isTaunting = false;
	private bool isAttacking = false;
	private int hitNumber = 0;
	private float stateTimer = 0;
	/// <summary>
	/// Chooses the next attack in the four-second rotation: 0 leads to stomp, 1 to smash and 2 to
	/// killerBreath, and after an attack the same value chooses taunt (1) or tauntAndSpawn (0 or
	/// 2).
	/// </summary>
	private int stateCounter = 0;
	public GameObject bossDestroyedParticle;
	public AudioSource audioMain;
	public AudioClip laughSound;
	public AudioClip hitSound;
	public AudioClip rawrSound;
	public AudioClip growlSound;
	public AudioClip deathSound;
	public AudioClip smashSound;
	public AudioClip tauntSound;
	public AudioClip stompSound;
	public AudioClip fireworksSound;
	public GameObject miniMe;
	public YetiMinionSpawnPoint[] minions;
	public StalagtiteFalling[] iceStalactites;
	public AudioClip rumbleSound;

	// Update is called once per frame
	public virtual void Update (){
		// setupBoss must run first, because it sets isActive and looks up the camera, level
		// manager and game state that later steps use.
		if(isDead || !isActive){
			
			return;
		}
		//instead of physics, rotate
		
		
		
		facePlayer();
		
		attackTimer += Time.deltaTime;
		if(attackTimer > attackDelta){
			canAttack = true;
		}
		
		stateTimer += Time.deltaTime;
		// Worked cycle: after setupBoss taunts, the checks at 4 s stomp, 8 s taunt, 12 s smash, 16
		// s tauntAndSpawn, 20 s killerBreath and 24 s tauntAndSpawn, then repeat. This works
		// because only the taunts clear isAttacking.
		if(stateTimer > 4){
			stateTimer = 0;
			if(!isAttacking){
				if(stateCounter == 0){
					stateCounter = 1;
					stomp();
				}else if(stateCounter == 1){
					stateCounter = 2;
					StartCoroutine(smash());
				}else if(stateCounter == 2){
					stateCounter = 0;
					StartCoroutine(killerBreath());
				}
				
				
			}else if(isAttacking ){
				if(stateCounter == 1){
					taunt();
				}else{
					tauntAndSpawn();
				}
				
			}
			switchReady = false;
		}
		
	}
	
	/// <summary>
	/// The opening tauntAndSpawn leaves isAttacking false, so the first four-second check picks
	/// stomp.
	/// </summary>
	public virtual void setupBoss(){
		audioMain.loop = false;
		switchReady = false;
		isActive = true;
		health = 100;
		healthController.setHealth(health);
		healthController.animateIn();
		stateTimer=0;
		tauntAndSpawn();
		// The camera, level manager and game state are found by component and object name, so
		// those scene objects must exist when the boss is set up.
		cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
		var sceneMgr = GameObject.Find("_LEVEL MGR");
		LevelScript = sceneMgr.GetComponent("LvManager") as LvManager;
		gameState = GameObject.Find("__GAMESTATE").GetComponent("GAMESTATE") as GAMESTATE;
	}
	
	/// <summary>
	/// audio is this object's own AudioSource, used for hit, rumble and death sounds, while
	/// audioMain carries the looping boss voice.
	/// </summary>
	public virtual void stopAudio(){
		audio.Pause();
		audioMain.Pause();
		audio.volume = 0;
		audioMain.volume = 0;
	}
	
	public virtual void startAudio(){
		audio.Play();
		audioMain.Play();
		audio.volume = GAMESTATE.SFXVOLUME;
		audioMain.volume = GAMESTATE.SFXVOLUME;
	}
	
	/// <summary>
	/// Loops the rawr sound and runs the breath emitter for three seconds, then switches both off.
	/// The attacking state is left set for Update to resolve.
	/// </summary>
	public virtual IEnumerator killerBreath(){
		
		setState("attacking");
		
		audioMain.clip = rawrSound;
		audioMain.loop = true;
		audioMain.Play();
		bossContainer.animation.Stop();
		bossContainer.animation.PlayQueued("yeti-breath",QueueMode.CompleteOthers);
		rawrBreath.active = true;
		rawrBreath.animation.Play("yeti-rawr");
		
		rawrEmitter.emit = true;
		yield return new WaitForSeconds(3);
		audioMain.Stop();
		rawrEmitter.emit = false;
		rawrBreath.active = false;
		
	}
	public virtual void stomp(){
		
		setState("attacking");
		audioMain.clip = stompSound;
		audioMain.loop = true;
		audioMain.Play();
		// The stalactites start falling in parallel, while the stomp animation is queued behind
		// the current one.
		StartCoroutine(dropStalagtites());
		bossContainer.animation.Stop();
		bossContainer.animation.PlayQueued("yeti-stomp",QueueMode.CompleteOthers);
	}
	
	/// <summary>
	/// Two jump-and-land cycles separated by half a second. Each step is awaited, so the second
	/// jump starts only after the first landing finishes.
	/// </summary>
	public virtual IEnumerator smash(){
		if(isDead){
			
			yield break;
		}
		
		setState("attacking");
		yield return StartCoroutine(jumpUp());
		yield return StartCoroutine(jumpDown());
		//pause
		yield return new WaitForSeconds(0.5f);
		
		yield return StartCoroutine(jumpUp());
		yield return StartCoroutine(jumpDown());
		
		bossContainer.animation.Play("yeti-idle");
	}
	
	public virtual IEnumerator jumpUp(){
		bossContainer.animation.Stop();
		bossContainer.animation.Play("yeti-jump-up");
		if(smashSound){
			audioMain.clip = smashSound;
			audioMain.loop = true;
			audioMain.Play();
		}
		yield return new WaitForSeconds(0.75f);
		var newPosition = target.transform.position;
		RaycastHit hit;
		var down = transform.TransformDirection(-Vector3.up);
		// Casts ten units down from the target's position. If nothing is hit, or the hit collider
		// is not named ground or floor, the boss jumps in place instead of over the target.
		if(Physics.Raycast(newPosition,down,out hit,10)){
			if(hit.collider.name != "ground" && hit.collider.name != "floor"){
				newPosition = transform.position;
			}
		}else{
			newPosition = transform.position;
		}
		newPosition.y += 10;
		float i = 0;
		// i rises by 2 per second, so the rise takes about half a second. Lerping from the current
		// position with a growing factor eases toward the point ten units up.
		while(i < 1){
			transform.position=Vector3.Lerp(transform.position,newPosition,i);
			i += Time.deltaTime*2;
			yield return null;
		}
	}
	
	public virtual IEnumerator jumpDown(){
		var targetPos  = target.transform.position;
		targetPos.y = transform.position.y;
		transform.LookAt(targetPos);
		bossContainer.animation.Stop();
		bossContainer.animation.Play("yeti-land");
		var newPosition = transform.position;
		// Landing height is fixed, independent of where the jump started.
		newPosition.y = 1.662912f;
		// Started on the camera's own component, so the shake runs there, alongside the descent.
		cameraScript.StartCoroutine(cameraScript.shake());
		float i = 0;
		// Ends once the boss is no longer above the landing height. That is certain once i reaches
		// 1, because Lerp then returns newPosition exactly.
		while(transform.position.y > newPosition.y){
			transform.position=Vector3.Lerp(transform.position,newPosition,i);
			i += Time.deltaTime*2;
			yield return null;
		}
	}
	
	public virtual void idle(){
		setState("idle");
		audioMain.clip = growlSound;
		audioMain.loop = true;
		audioMain.Play();
		bossContainer.animation.Stop();
		bossContainer.animation.Play("yeti-idle");
	}
	
	public virtual void taunt(){
		if(isDead){
			
			return;
		}
		setState("taunting");
		audioMain.clip = tauntSound;
		audioMain.loop = true;
		audioMain.Play();
		bossContainer.animation.Stop();
		bossContainer.animation.PlayQueued("yeti-taunt",QueueMode.CompleteOthers);
	}

	public virtual void tauntAndSpawn(){
		if(isDead){
			
			return;
		}
		setState("taunting");
		audioMain.clip = laughSound;
		audioMain.Play();
		spawnMinions();
		bossContainer.animation.Stop();
		bossContainer.animation.PlayQueued("yeti-laughing",QueueMode.CompleteOthers);
	}
	
	/// <summary>
	/// health is changed by adding amount, so a negative amount lowers it. For example, 100 with
	/// -20 gives 80, and the same amount is passed on to the health bar.
	/// </summary>
	public virtual void applyDamage(int amount){
		if(isDead || !isAttackable){
			
			return;
		}
		
		if(hitSound && isAttackable){
			audio.clip = hitSound;
			audio.Play();
		}
		health += amount;
		// Clamps to zero and starts Die once, since Die sets isDead and every later call returns
		// early.
		if(health <= 0  && !isDead){
			health = 0;
			StartCoroutine(Die());
		}
		healthController.updateHealth(amount);
		StartCoroutine(flashBoss());
	}
	
	public virtual IEnumerator flashBoss(){
		isAttackable = false;
		bossMesh.renderer.materials[0].color = colors[1];
		bossMesh.renderer.materials[1].color = colors[1];
		yield return new WaitForSeconds(1);
		bossMesh.renderer.materials[0].color = colors[0];
		bossMesh.renderer.materials[1].color = colors[0];
		isAttackable = true;
	}
	public virtual IEnumerator dropStalagtites(){
		for(var i = 0; i < iceStalactites.Length; i++){
			audio.clip = rumbleSound;
			audio.Play();
			// Each fall runs on its own stalactite, with a random gap of 0 to 0.5 seconds before
			// the next.
			iceStalactites[i].StartCoroutine(iceStalactites[i].fall());
			yield return new WaitForSeconds(UnityEngine.Random.Range(0,0.5f));
		}
	}

	public virtual void spawnMinions(){
		//only spawn if there are less than three minions in the scene
		GameObject[] minionCheck = GameObject.FindGameObjectsWithTag("miniYeti");
		// The count is taken once before the loop. With two tagged minions and four spawn points,
		// all four spawn points still run.
		if(minionCheck.Length < 3){
			for(var i=0; i < minions.Length; i++){
				minions[i].StartCoroutine(minions[i].spawnMinion());
			}
		}
		
	}
	
	public virtual void setState(string state){
		switch(state){
			case "idle":
				isIdle = true;
				isAttacking = false;
				isTaunting = false;
			break;
			
			case "attacking":
				isIdle = false;
				isAttacking = true;
				isTaunting = false;
			break;
			
			case "taunting":
				isIdle = false;
				isTaunting = true;
				isAttacking = false;
			break;
		}
	}
	
	public virtual IEnumerator fadeOut(float duration){
		var colorStart = bossMesh.renderer.materials[0].color;
		var colorEnd = new Color(colorStart.r,colorStart.g,colorStart.b,0);
		for(float t = 0; t < duration; t += Time.deltaTime){
			bossMesh.renderer.materials[0].color = Color.Lerp(colorStart,colorEnd,t/duration);
			bossMesh.renderer.materials[1].color = Color.Lerp(colorStart,colorEnd,t/duration);
			yield return null;
		}
	}

	public virtual void removeMinions (){
		GameObject[] minionCheck = GameObject.FindGameObjectsWithTag("miniYeti");
		foreach(GameObject minion in minionCheck){
			MiniYetiAIController minionAI = minion.transform.root.GetComponent("MiniYetiAIController") as MiniYetiAIController;
			if(minionAI){
				minionAI.StartCoroutine(minionAI.Die());
			}
		}
	}
	
	/// <summary>
	/// Fields the flow relies on: gameState and LevelScript from setupBoss. Colours are reset
	/// before the fade, and the final win coroutine is started on LevelScript so it keeps running
	/// after this object is deactivated.
	/// </summary>
	public virtual IEnumerator Die (){
		//award player;
		gameState.playerBonus = true;
		gameState.playerBonusAmount = 1000;
		GAMESTATE.LEVEL4BOSSBONUS = gameState.playerBonusAmount;
		isDead = true;
		removeMinions();
		bossContainer.animation.Stop();
		// Only creates the enumerator. Its body runs later, when the loop below steps it, so the
		// fireworks fire 0.3 s apart after the scream.
		var fireworks = blastFireworks();
		yield return new WaitForSeconds(0.5f);
		bossContainer.animation.PlayQueued("yeti-death",QueueMode.CompleteOthers);
		if(cameraCircle) cameraCircle.distanceFromCenter = 55;
		audio.clip = deathSound;
		audio.Play();
		audioMain.clip = deathSound;
		audioMain.loop = true;
		audioMain.Play();
		//pause while he screams
		
		yield return new WaitForSeconds(3.5f);
		while(fireworks.MoveNext()){
			yield return fireworks.Current;
		}
		bossMesh.renderer.materials[0].color = colors[0];
		bossMesh.renderer.materials[1].color = colors[0];
		isAttackable = true;
		
		// The fade runs alongside the half-second wait below, so the boss container is hidden just
		// as the fade completes.
		StartCoroutine(fadeOut(0.5f));
		yield return new WaitForSeconds(0.5f);
		
		bossContainer.active = false;
		var bossShell = transform.FindChild("boss-shell").gameObject;
		var deathCloud = transform.FindChild("BossDamageExplosion").gameObject;
		if(bossShell){
			bossShell.renderer.enabled = false;
		}
		if(deathCloud){
			deathCloud.SetActive(true);
			deathCloud.particleEmitter.Emit();
		}
		healthController.animateOut();
		if(shadow){
			shadow.SetActive(false);
		}
		audioMain.clip = deathSound;
		audioMain.loop = false;
		audioMain.Play();
		yield return new WaitForSeconds(3.5f);
		
		if(cameraCircle) cameraCircle.distanceFromCenter = 33;
		yield return new WaitForSeconds(0.5f);
		LevelScript.StartCoroutine(LevelScript.winLevel());
		
		gameObject.SetActive(false);
	}
	
	public virtual IEnumerator blastFireworks(){
		GameObject[] fireworks = GameObject.FindGameObjectsWithTag("fireworks");
		for(var i = 0; i < fireworks.Length; i++){
			yield return new WaitForSeconds(0.3f);
			((ParticleEmitter)fireworks[i].GetComponent(typeof(ParticleEmitter))).emit = true;
			audioMain.clip = fireworksSound;
			audioMain.Play();
		}
	}
	
	public virtual void resetAttackTimer(){
		canAttack = false;
		attackTimer = 0;
	}
	
	public virtual void allowAttack(){
		canAttack = true;
	}
	public virtual void facePlayer() {
		var targetPos = target.transform.position;
		targetPos.y = transform.position.y;
		
		
		var dir = targetPos - transform.position;
		Quaternion rotation = default(Quaternion);
		if(dir != Vector3.zero){
			rotation = Quaternion.LookRotation(dir);
		}
		// Slerp by deltaTime turns the boss only part of the way each frame. Flattening the
		// target's height keeps the turn about the vertical axis.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation,Time.deltaTime);
	}
	
	public virtual void rawrBreathHit() {
		//apply damage
		if(isAttacking && canAttack){
			playerStatus.StartCoroutine(playerStatus.ApplyDamage(20));
			resetAttackTimer();
		}
	}
	
	public virtual void OnTriggerEnter(Collider other) {
	//apply damage
		if(other.gameObject.tag == "Player" && isAttacking && canAttack){
			playerStatus.StartCoroutine(playerStatus.ApplyDamage(20));
			resetAttackTimer();
		}
	}
	
}

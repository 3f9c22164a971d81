/*
 * Runs an ice-head boss fight as a loop of coroutine actions driven from Update. Each action
 * (laugh, smash, spin attack, idle) begins by calling setState, which clears switchReady and marks
 * the current action. Each action ends by setting switchReady, so Update starts the next action
 * only once per finish. Health above 50 picks smashing, otherwise spinning, and stateCounter picks
 * the pause between attacks. Damage arrives through applyDamage, and dying stops the loop, kills
 * minions, plays fireworks, signals the level manager and destroys the boss; setUp must be called
 * to begin the first laugh.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossIceHeadController : MonoBehaviour
{

    private GAMESTATE gameState;
    private bool isDead = false;
    public CameraControllerMain cameraScript; 
    private LvManager LevelScript;

    public GameObject target;
    public PlayerStatus playerStatus;

    public int smashPower = 10;
    public int health = 100;
    public float minDamage = 10;
    public float maxDamage = 30;
    public float spinSpeed = 3;

    public GameObject bossMesh;
    public Color[] colors = new Color[2];

    private HealthBossGUIController healthController;

    private bool canAttack = true;
    private bool isAttackable = true;

    private float idleTime = 3; //time between action
    private float attackTimer; //to count attack time
    public float attackDelta = 1; //to count attack time

    private bool switchReady = false; //to switch attacks, true if boss is in the middle of attack
    private bool isIdle = false;//switch attack animation,prevent from repeat calling
    private bool isLaughing = false;//switch attack animation,prevent from repeat calling
    private bool isSmashing = false;//switch attack animation,prevent from repeat calling
    private bool isSpinning = false;//switch attack animation,prevent from repeat calling
    /// <summary>
    /// Alternates between 0 and 1 after each attack: 0 sends the next pause to laugh and sets it to
    /// 1, while 1 sends it to idle and resets it to 0.
    /// </summary>
    private int stateCounter = 0;

    /// <summary>
    /// Captured in Start and restored by setUp on every call after the first.
    /// </summary>
    private Vector3 defaultPosition;

    public ParticleEmitter snowBreathEmitter;
    public GameObject snowBreathCollider;
    public AudioSource audioMain;
    public AudioClip laughSound;
    public AudioClip hitSound;
    public AudioClip spinSound;
    public AudioClip landingSound;
    public AudioClip deathSound;
    public AudioClip zingSound;
    public AudioClip fireworksSound;

    public IceHeadMinionSpawnPoint[] minions;
    public GameObject bossDestroyedParticle;

    bool hasBeenActive = false; // will never return to false after first setup

    /// <summary>
    /// Looks up shared objects by the names "__GAMESTATE" and "_LEVEL MGR", so both must exist in
    /// the scene; cameraScript is searched for only when it was not assigned in the Inspector.
    /// </summary>
    public virtual void Start()
    {
        snowBreathCollider.active = false;
     
	    gameState = GameObject.Find("__GAMESTATE").GetComponent("GAMESTATE") as GAMESTATE;
     
        if(!cameraScript) cameraScript = FindObjectOfType(typeof(CameraControllerMain)) as CameraControllerMain;
        healthController = FindObjectOfType(typeof(HealthBossGUIController)) as HealthBossGUIController;
        LevelScript = GameObject.Find("_LEVEL MGR").GetComponent("LvManager") as LvManager;
        defaultPosition = transform.position;
    }

    public virtual void Update()
    {
        if(isDead) return;
        
        attackTimer += Time.deltaTime;
        // canAttack gates snowBreathHit; once resetAttackTimer zeroes the timer, breath hits are
        // ignored for attackDelta seconds (1 by default).
        if(attackTimer > attackDelta) canAttack = true;
        
        // Each action coroutine calls setState before its first yield, so switchReady is cleared
        // in the same frame and this block starts one coroutine per finished action. With health
        // above 50 the order is laugh, smash, laugh (counter 0 to 1), smash, idle (counter 1 to
        // 0), smash, laugh, and so on.
        if(switchReady){
        	if(isIdle || isLaughing){
        		if(health > 50)StartCoroutine(smash()); //high health- smash the player
        		else StartCoroutine(spinAttack()); //low health - acivate spin attack
        	}
        	else if(isSmashing || isSpinning){
        		if(stateCounter == 1){
        			StartCoroutine(idle());
        			stateCounter = 0;
        		}
        		else{
        			StartCoroutine(laugh());
        			stateCounter = 1;
        		}
        	}
        }
        // A new one-second facePlayer coroutine is started every frame except during the spin.
        if(!isSpinning) StartCoroutine(facePlayer());
    }

    public virtual void setUp()
    {
        // The first call starts the opening laugh, whose end sets switchReady and begins the
        // Update loop, and slides in the health bar; later calls only move the boss back to its
        // starting spot.
        if(!hasBeenActive){
            switchReady=false;
	        StartCoroutine(laugh());
	        healthController.animateIn();
	    }else{
	        transform.position = defaultPosition;
	    }
	    
        // Every call restores full health and pushes it to the health bar.
        health = 100;
	    healthController.setHealth(health);
        
        hasBeenActive = true;
    }

    public virtual void reSetUp()
    {
        // Does nothing until setUp has run once, so a reset before the fight began cannot start
        // the loop early.
        if (hasBeenActive) setUp();
    }

    public virtual void stopAudio()
    {
		// Pauses and mutes both the GameObject's own AudioSource, used for hit, breath and
		// fireworks sounds, and audioMain; startAudio reverses this using the global SFX volume.
		audio.Pause();
		audioMain.Pause();
		audio.volume = 0;
		audioMain.volume = 0;    
    }
    
    public virtual void startAudio()
    {
		audio.Play();
		audioMain.Play();
		audio.volume = GAMESTATE.SFXVOLUME;
		audioMain.volume = GAMESTATE.SFXVOLUME;
    }

    public virtual IEnumerator laugh()
    {
        setState("laughing"); //set state for attacker check
    	audioMain.clip = laughSound;
    	audioMain.Play();
        
        // The laugh sound has already started even when the boss is dead; only the animation and
        // the switch are skipped.
        if(isDead) yield break;
        
        animation.Play("laugh");
        yield return new WaitForSeconds(2);
        animation.Stop();
        
        switchReady = true; //start "smash()" or "spinAttack()" depended from "health"
    }
    
    public virtual IEnumerator facePlayer()
    {
        Quaternion targetDir = default(Quaternion);
        
        // Runs for about one second of frame time, turning a Time.deltaTime fraction of the
        // remaining angle each frame.
        for(float i = 0; i < 1; i += Time.deltaTime){
            Vector3 targetPos = target.transform.position;
            // Flattening the target height keeps the boss turning only around its vertical axis.
            targetPos.y = transform.position.y;
            Vector3 lookRotation = targetPos - transform.position;
            // LookRotation needs a non-zero vector; when the player is straight above or below,
            // the previous direction is kept.
            if(lookRotation != Vector3.zero) targetDir = Quaternion.LookRotation(lookRotation);
            
            transform.rotation = Quaternion.Slerp(transform.rotation, targetDir, Time.deltaTime);//slow rotation
            yield return null;
        }
    }
    
    public virtual IEnumerator smash()
    {
        if(isDead) yield break;
        
        setState("smashing"); //set state for attacker check
        
        // Two jump-and-land cycles separated by 0.25 s pauses; setState ran first, so Update
        // cannot start another action during them.
        yield return StartCoroutine(jumpUp());
        yield return StartCoroutine(jumpDown());
        
        yield return new WaitForSeconds(0.25f);
        
        yield return StartCoroutine(jumpUp());
        yield return StartCoroutine(jumpDown());
        
        yield return new WaitForSeconds(0.25f);
        
        switchReady = true; //start "idle()" or "laugh()" depended from "stateCounter"
    }
    
    public virtual IEnumerator jumpUp()
    {
        animation.Play("jumpUp");
        if(landingSound){
        	audioMain.clip = landingSound;
        	audioMain.Play();
        }
        // Waits until half a second before the jumpUp clip ends, then flies toward a point 5 units
        // above where the player is at that moment; that point is not updated while moving.
        yield return new WaitForSeconds(animation["jumpUp"].length - 0.5f);
        
        Vector3 newPosition = target.transform.position;
        newPosition.y =  newPosition.y + 5;
        for(float i = 0; i < 1; i += Time.deltaTime){
                // Lerping from the current position with a growing factor i closes the gap faster
                // each frame.
                transform.position = Vector3.Lerp(transform.position, newPosition, i);
                yield return null;
        }
    }
    
    public virtual IEnumerator jumpDown()
    {
        Vector3 targetPos = target.transform.position;
            targetPos.y = transform.position.y;
        // Turns to face the player horizontally before dropping.
        transform.LookAt(targetPos);
        
        animation.Play("land");
        
        Vector3 newPosition = transform.position;
        // Landing height is fixed at world y = 0.
        newPosition.y =  0;
        // The shake runs as a coroutine on the camera's own component, so it continues
        // independently of this landing.
        cameraScript.StartCoroutine(cameraScript.shake());
        for(float i = 0; i < 0.8f; i += Time.deltaTime){
                transform.position = Vector3.Lerp(transform.position, newPosition, i);
                yield return null;
        }
    }
    
    public virtual IEnumerator spinAttack()
    {
        if(isDead) yield break;
        
        setState("spinning"); //set state for attacker check
        animation.Stop();
        animation.Play("mouthOpen"); //preatack animation - open mouth
        audioMain.clip = spinSound;
        audioMain.Play();
        
        //grow snow cone - implementation via animation event
        snowBreathCollider.active = true; //set to false in die() if boss dies
        // The growOut clip on the collider object grows the snow cone; snowBreathHit, called from
        // the cone's colliders, only hurts the player while isSpinning.
        snowBreathCollider.animation.Play("growOut");
        snowBreathEmitter.emit = true;
        
        yield return new WaitForSeconds(1);
        
        float randomDirection = UnityEngine.Random.Range(0f, 1f);
        int motionDirection = 1; //clockwise
        // Range(0f, 1f) draws a float, so values of 0.5 and above, about half the draws, make the
        // spin counterclockwise.
        if(randomDirection >= 0.5) motionDirection = -1; // counterclockwise
        
        //spin attack
        for(float i = 0; i < 3; i += Time.deltaTime){
            // The turn per frame grows with i, so speed ramps up over the 3 seconds; the total
            // turn is spinSpeed times 9/4 degrees, for example 6.75 degrees with the default
            // spinSpeed of 3.
            transform.Rotate(0, motionDirection * spinSpeed * Time.deltaTime * i/2, 0);
            yield return null;
        }
        
        // If the boss dies mid-spin, die() has already turned the collider and emitter off, so
        // cleanup stops here.
        if(isDead) yield break;
        
        //return area to default
		snowBreathCollider.active = false;
		snowBreathEmitter.emit = false;
        
        //animation cone will be hided in the end of this anim
        animation.Play("mouthClose");
        // Waits for the whole mouthClose clip so the cone is hidden before the next action can
        // start.
        yield return new WaitForSeconds(animation["mouthClose"].length);
        switchReady = true; //start "idle()" or "laugh()" depended from "stateCounter"
    }
    
    public virtual IEnumerator idle()
    {
        if(isDead) yield break;
        
    	setState("idle"); //set state for attacker check
    	
        animation.Play("idle");
        
        // Every spawn point in minions starts its own spawn coroutine once per idle phase.
        foreach(var minion in minions){
            minion.StartCoroutine(minion.spawnMinion());
        }
        
        //idle neck animation
        for(float i = 0; i < 3; i += Time.deltaTime){
            Vector3 targetPos = target.transform.position;
            targetPos.y = transform.position.y;
            Quaternion targetDir = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetDir, Time.deltaTime);//slow rotation
            yield return null;
        }
        
        switchReady = true; //start "smash()" or "spinAttack()" depended from "health"
    }
    
    public virtual IEnumerator die()
    {
        if(isDead) yield break;
        
        animation.Stop();
        // isDead is set before any yield, so repeated hits during the death sequence return early
        // here and in applyDamage, and Update stops scheduling actions.
        isDead = true;
        
        snowBreathCollider.active = false;
        snowBreathEmitter.emit = false;
        
        animation.Play("death");
        if(deathSound){
        	audioMain.clip = deathSound;
        	audioMain.Play();
        }
        
        // Minion cleanup runs alongside the fireworks rather than before them.
        StartCoroutine(removeMinions());
        
        // winLevel starts only after every fireworks emitter has been switched on and a further
        // second has passed.
        yield return StartCoroutine(blastFireworks());
        
		//level is complete
		LevelScript.StartCoroutine(LevelScript.winLevel());
		
		var bossDestroyedParticleInstance = Instantiate(bossDestroyedParticle, transform.position, transform.rotation) as GameObject;
		
		// animation.clip is the component's default clip, so the wait is that clip's length plus
		// 0.75 s.
		yield return new WaitForSeconds(animation.clip.length + 0.75f);
        
        // Destroying the root removes the whole boss hierarchy, not only this object.
        Destroy(transform.root.gameObject);
    }
    
    public virtual IEnumerator removeMinions()
    {
        // Every object tagged enemyIcehead whose root has an IceHead_AIController is told to die;
        // tagged objects without one are left alone.
        var oldMinions = GameObject.FindGameObjectsWithTag("enemyIcehead");
        foreach (GameObject enemy in oldMinions){
            var oldMinionController = enemy.transform.root.GetComponent("IceHead_AIController") as IceHead_AIController;
            if(oldMinionController) oldMinionController.StartCoroutine(oldMinionController.Die());
        }
        // Waits 5 seconds, then destroys this GameObject.
        yield return new WaitForSeconds(5);
        
        Destroy(gameObject);
    }
    
    public virtual void applyDamage(int amount)
    {
        // Damage is ignored after death and during the 0.5 s flash that follows every accepted
        // hit.
        if(isDead || !isAttackable) return;
        
        if(hitSound && isAttackable){ //prevent hit sounds spamming
        	audio.clip = hitSound;
        	audio.Play();
        }
        
        // amount is added, so health only falls when amount is negative; for example health 20
        // plus -30 gives -10, which is clamped to 0 and starts die.
        health += amount;
        if(health <= 0 && !isDead){
            health = 0;
            StartCoroutine(die());
        }
        
        // The health bar receives the same signed amount, not the new total.
        healthController.updateHealth(amount);
        StartCoroutine(flashBoss());
    }
    
    public virtual IEnumerator flashBoss()
    {
        // Clearing isAttackable here is what blocks further hits for half a second; colors[1] is
        // the flash colour and colors[0] the normal one.
        isAttackable = false;
        bossMesh.renderer.material.color = colors[1];
        yield return new WaitForSeconds(0.5f);
        bossMesh.renderer.material.color = colors[0];
        isAttackable = true;
    }
    
    //used to check how to damage the player
    public virtual void setState(string state) //set a state of boss "smashing","spinning","idle","laughing"
    {
    	// Clearing switchReady here is what stops Update from starting the same action again next
    	// frame; an unknown state string leaves all four flags unchanged.
    	switchReady = false;
    	
    	switch(state){
    		case "idle":
    			isIdle = true;
    			isSpinning = false;
    			isSmashing = false;
    			isLaughing = false;
    		break;
    		case "spinning":
    			isIdle = false;
    			isSpinning = true;
    			isSmashing = false;
    			isLaughing = false;
    		break;
    		case "smashing":
    			isIdle = false;
    			isSpinning = false;
    			isSmashing = true;
    			isLaughing = false;
    		break;
    		case "laughing":
    			isIdle = false;
    			isSpinning = false;
    			isSmashing = false;
    			isLaughing = true;
    		break;
    		
    	}
    }
    
    //called via animation
    public virtual void resetAttackTimer(){
        // Update sets canAttack back to true once attackTimer exceeds attackDelta.
        canAttack = false;
        attackTimer = 0;
    }
    //called via animation
    public virtual void allowAttack() {canAttack = true;}
    
    //called from coll.colliders
    public virtual void snowBreathHit(){
        // Deals 20 damage only during a spin and only once per attackDelta window, then restarts
        // that window.
        if(isSpinning && canAttack){
            playerStatus.StartCoroutine(playerStatus.ApplyDamage(20));
            resetAttackTimer();
			audio.clip = zingSound;
			audio.Play();
        }
    }

    public virtual IEnumerator blastFireworks(){
        // Emitters are switched on one at a time, 0.3 s apart, each with the fireworks sound; with
        // 5 tagged objects this lasts 5 × 0.3 + 1 = 2.5 s. Each tagged object needs a
        // ParticleEmitter component.
        var fireworks = GameObject.FindGameObjectsWithTag("fireworks");
        
        foreach (var go in fireworks){
            yield return new WaitForSeconds(0.3f);
            (go.GetComponent(typeof(ParticleEmitter)) as ParticleEmitter).emit = true;
            audio.clip = fireworksSound;
            audio.Play();
        }
        
        yield return new WaitForSeconds(1);
    }

    public virtual void OnCollisionEnter (Collision other)
    {
        // Any contact with the Player-tagged object deals 20 damage whatever the current state,
        // separately from the breath cooldown.
        if(other.gameObject.tag == "Player")
            playerStatus.StartCoroutine(playerStatus.ApplyDamage(20));
    }

}

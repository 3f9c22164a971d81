/*
 * Drives a narwhal enemy that either trails the player by lerping its parent's X and Z position
 * or, once setupBoss has run, chases the player with rigidbody forces and rotates through jump,
 * attack and taunt states every ten seconds. State flags set by setState decide whether the jump
 * and attack coroutines reschedule themselves, so starting one state ends the loop of another
 * after its current wait. Hits arrive through applyDamage, which adds the amount to health,
 * flashes the mesh, and hides or flees. Reaching zero health starts Die, which shrinks the boss,
 * clears minions, plays fireworks and hands the win to LvManager before destroying this object.
 * Start must run before FixedUpdate, and setupBoss must run before any rigidbody-based state,
 * because only it guarantees bossRigidbody exists.
 */
using System;

[System.Serializable]
public class NarwhalController : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// These values are only defaults for the public fields, because Unity overwrites serialized
    /// fields with inspector values after construction.
    /// </summary>
    public NarwhalController()
    {
        directionChange = 1;
        bossSpeed = 10;
        rotateSpeed = 20;
        health = 100;
        attackTimeDelta = 5f;
        attackRotateSpeed = 80f;
        damageMin = 3;
        damageMax = 20;
        continousAttackLimit = 3;
        projectileVelocity = 3;
        // flashBoss shows colors[1] during a flash and restores colors[0] afterwards, so both
        // slots must be filled.
        colors = new UnityEngine.Color[2];
        // For a boss, gravity is on while y is above this value and off at or below it. For
        // example, y = 0 gives gravity, and y = -0.5 lets the body float.
        gravityCutoff = -0.45f;
        canAttack = true;
        isAttackable = true;
        idleTime = 3f;
    }

    public virtual void Start()
    {
        cameraScript = UnityEngine.Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
        // The boss collider passes through every other object tagged invWallObjects.
        ignoreCollision(theCollider, "invWallObjects");
        defaultPositionY = transform.parent.transform.position.y;
        UnityEngine.GameObject lvMan = UnityEngine.GameObject.Find("_LEVELMANAGER");
        LevelScript = lvMan.GetComponent("LvManager") as LvManager;
        // Until setupBoss switches this on, FixedUpdate uses the lerp-follow branch.
        useRigidbody = false;
    }

    public virtual void FixedUpdate()
    {
        if (isDead)
        {
            // After death the chase is forced toward the player, and the higher cutoff of 0.5
            // stops gravity once the body sinks to y = 0.5.
            directionChange = 1;
            gravityCutoff = 0.5f;
        }
        if (!(transform.position.y <= gravityCutoff) && isBOSS)
        {
            bossRigidbody.useGravity = true;
        }
        else if (isBOSS)
        {
            bossRigidbody.useGravity = false;
        }
        float dist;
        if (useRigidbody && !isDead)
        {
            // The force is applied only under a speed of 15, which caps acceleration. A target 4
            // units ahead with bossSpeed 10 pushes with force 40 along that axis. A
            // directionChange of -1 turns the chase into flight.
            if (!(bossRigidbody.velocity.magnitude >= 15))
            {
                direction = target.transform.position - transform.position;
                direction *= directionChange;
                bossRigidbody.AddForce(direction * bossSpeed);
            }
        }
        else
        {
            if (useRigidbody && isDead)
            {
                dist = UnityEngine.Vector3.Distance(transform.position, target.transform.position);
                // A dead boss keeps drifting toward the player but stops pushing within 5 units.
                if (!(bossRigidbody.velocity.magnitude >= 15) && !(dist <= 5))
                {
                    direction = target.transform.position - transform.position;
                    direction *= directionChange;
                    bossRigidbody.AddForce(direction * bossSpeed);
                }
            }
        }
        // Nothing below runs after death, so there is no state switching, facing or following.
        if (isDead)
        {
            return;
        }
        switchTimer += UnityEngine.Time.deltaTime;
        // One state switch every 10 seconds. hideAppear sets the timer to 8, so the next switch
        // comes about 2 seconds later.
        if (switchTimer > 10)
        {
            switchTimer = 0;
            switchReady = true;
        }
        if (isBOSS && switchReady)
        {
            switchReady = false;
            canAttack = true;
            // stateCounter cycles 0, 1, 2: jump at the first switch, attack at the next, taunt at
            // the third, then back to jump.
            if (stateCounter == 0)
            {
                jumpAttack();
                stateCounter = 1;
            }
            else
            {
                if (stateCounter == 1)
                {
                    attack();
                    stateCounter = 2;
                }
                else
                {
                    if (stateCounter == 2)
                    {
                        stateCounter = 0;
                        taunt();
                    }
                }
            }
        }
        if (facePlayer)
        {
            FacePlayer();
        }
        // FaceDirection reads bossRigidbody, so this flag must stay off until addRigidBody has
        // run.
        if (faceDirection)
        {
            FaceDirection();
        }
        float lerpX;
        UnityEngine.Vector3 newPositionX;
        if (followPlayerX && !useRigidbody)
        {
            currentPosition = target.transform.position;
            // The parent only advances toward larger X. Each step closes 0.5 × deltaTime of the
            // gap, which is 1% at a 0.02 s step.
            if (!(currentPosition.x <= lastPosition.x))
            {
                lerpX = UnityEngine.Mathf.Lerp(transform.parent.transform.position.x, target.transform.position.x, 0.5f * UnityEngine.Time.deltaTime);
                newPositionX = transform.parent.transform.position;
                newPositionX.x = lerpX;
                transform.parent.transform.position = newPositionX;
                lastPosition = currentPosition;
            }
        }
        float lerpZ;
        UnityEngine.Vector3 newPositionZ;
        if (followPlayerZ && !useRigidbody)
        {
            if (!followPlayerX)
            {
                currentPosition = target.transform.position;
            }
            // Z follows in both directions and closes deltaTime of the gap per step, which is 2%
            // at 0.02 s.
            lerpZ = UnityEngine.Mathf.Lerp(transform.parent.transform.position.z, target.transform.position.z, UnityEngine.Time.deltaTime);
            newPositionZ = transform.parent.transform.position;
            newPositionZ.z = lerpZ;
            transform.parent.transform.position = newPositionZ;
            // lastPosition is updated here on every pass. With both follows on, the X check
            // therefore compares against the previous step's target position rather than the last
            // advance.
            lastPosition = currentPosition;
        }
    }

    /// <summary>
    /// setupBoss does nothing once the boss is dead. Otherwise it restores health to 100, shows the
    /// health bar, replaces lerp-following with the rigidbody chase, moves the parent to
    /// arenaLocations[1] and ends in the taunt state.
    /// </summary>
    public virtual void setupBoss()
    {
        if (isDead)
        {
            return;
        }
        isBOSS = true;
        // Continuous mode counts hits, and every continousAttackLimit-th hit triggers hideAppear
        // instead of a hide on each hit.
        continousAttack = true;
        continousAttackNumber = 0;
        health = 100;
        healthController.setHealth(health);
        healthController.animateIn();
        transform.localScale = new UnityEngine.Vector3(1, 1, 1);
        followPlayerX = false;
        followPlayerZ = false;
        if (!bossRigidbody)
        {
            addRigidBody();
        }
        useRigidbody = true;
        facePlayer = false;
        faceDirection = true;
        transform.parent.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
        // arenaLocations needs at least two entries.
        UnityEngine.Vector3 NewPosition = arenaLocations[1].position;
        transform.parent.transform.position = NewPosition;
        taunt();
    }

    /// <summary>
    /// Each call raises bossSpeed by 7 permanently, so repeated re-setups make the chase stronger
    /// each time. isDead is cleared before setupBoss, so a dead boss is set up again at full
    /// health.
    /// </summary>
    public virtual void reSetup()
    {
        if (isBOSS)
        {
            isDead = false;
            setupBoss();
            shadow.enabled = true;
            bossSpeed += 7;
            // The parent's animation is stopped because Die plays narwhal-shrink on the parent.
            transform.parent.animation.Stop();
            animation.Stop();
            UnityEngine.Object.Destroy(GetComponent("PickupItems"));
            // fireProjectile ignores collisions with this tag, so projectiles pass through the
            // boss.
            gameObject.tag = "boss-narwhal";
            taunt();
        }
        else
        {
            // Non-boss narwhals are only scaled down to three quarters.
            transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 0.75f);
        }
    }

    public virtual void stopAudio()
    {
        // stopAudio pauses both sources and zeroes their volume. startAudio resumes them at
        // GAMESTATE.SFXVOLUME.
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

    public virtual void addRigidBody()
    {
        // The body is added to the parent, so forces move the whole parent hierarchy while
        // distances are measured from this child's position.
        bossRigidbody = (UnityEngine.Rigidbody) transform.parent.gameObject.AddComponent(typeof(UnityEngine.Rigidbody));
        // With mass 10, Jump(150) changes velocity by 15 and Jump(25) by 2.5. A large jump
        // therefore reaches the speed cap of 15 and pauses the chase force until drag slows the
        // body.
        bossRigidbody.mass = 10;
        bossRigidbody.drag = 1;
        bossRigidbody.angularDrag = 0.05f;
        bossRigidbody.useGravity = false;
        bossRigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezeRotationX;
    }

    public virtual void attack()
    {
        setState("attacking");
        directionChange = 1;
        animation.Play("attack");
        // The loop repeats every 2 seconds for as long as isAttacking stays true.
        StartCoroutine_Auto(attackLoop());
    }

    public virtual System.Collections.IEnumerator attackLoop()
    {
        Jump(25);
        audio.clip = clickSound;
        audio.Play();
        audio.loop = false;
        yield return new UnityEngine.WaitForSeconds(2);
        redoAttack();
    }

    public virtual void redoAttack()
    {
        if (isAttacking)
        {
            StartCoroutine_Auto(attackLoop());
        }
    }

    public virtual void jumpAttack()
    {
        setState("jumping");
        directionChange = 1;
        faceDirection = true;
        facePlayer = false;
        animation.Play("flop");
        // The loop jumps every 1.5 seconds while isJumping stays true.
        StartCoroutine_Auto(jumpLoop());
    }

    public virtual System.Collections.IEnumerator jumpLoop()
    {
        Jump(150);
        yield return new UnityEngine.WaitForSeconds(1.5f);
        redoJump();
    }

    public virtual void redoJump()
    {
        if (isJumping)
        {
            StartCoroutine_Auto(jumpLoop());
        }
    }

    public virtual void Jump(float amount)
    {
        bossRigidbody.AddForce(transform.up * amount, UnityEngine.ForceMode.Impulse);
    }

    public virtual void taunt()
    {
        // Taunting clears isAttacking and isJumping, so any running loop stops after its current
        // wait. The rigidbody chase continues.
        setState("taunting");
        directionChange = 1;
        audio.clip = laughSound;
        audio.Play();
        audio.loop = false;
        animation.wrapMode = UnityEngine.WrapMode.Loop;
        animation.Play("taunt");
    }

    public virtual void idle()
    {
        // setState has no "idle" branch, so the attack, jump and taunt flags keep their current
        // values.
        setState("idle");
        directionChange = 1;
        audio.clip = clickSound;
        audio.Play();
        audio.loop = false;
        animation.wrapMode = UnityEngine.WrapMode.Loop;
        animation.Play("idle");
    }

    public virtual System.Collections.IEnumerator hide()
    {
        canAttack = false;
        animation.Stop();
        animation.wrapMode = UnityEngine.WrapMode.ClampForever;
        animation.PlayQueued("hide", UnityEngine.QueueMode.PlayNow);
        // The wait uses the length of animation.clip, the default clip, not necessarily the hide
        // clip.
        yield return new UnityEngine.WaitForSeconds(animation.clip.length);
    }

    public virtual System.Collections.IEnumerator appear()
    {
        animation.wrapMode = UnityEngine.WrapMode.ClampForever;
        animation.PlayQueued("appear", UnityEngine.QueueMode.PlayNow);
        yield return new UnityEngine.WaitForSeconds(1);
    }

    public virtual System.Collections.IEnumerator hideAppear()
    {
        faceDirection = true;
        facePlayer = false;
        // The boss flees for 3 seconds, and then the chase direction is restored.
        directionChange = -1;
        yield return new UnityEngine.WaitForSeconds(3);
        switchTimer = 8;
        directionChange = 1;
    }

    public virtual System.Collections.IEnumerator dive()
    {
        animation.Stop();
        animation.wrapMode = UnityEngine.WrapMode.Loop;
        animation.Play("dive");
        yield return new UnityEngine.WaitForSeconds(0.5f);
        // The screech starts half a second into the dive loop.
        audio.clip = screechSound;
        audio.Play();
        audio.loop = false;
    }

    public virtual void splashWater()
    {
        UnityEngine.GameObject splashInstance = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(waterSplash, transform.position, transform.rotation);
        // The spawn rotation is replaced with a fixed 90° yaw.
        splashInstance.transform.rotation = UnityEngine.Quaternion.Euler(0, 90, 0);
    }

    /// <summary>
    /// The amount is added to health, so damage must be negative: health 100 and amount -20 give
    /// 80.
    /// </summary>
    public virtual void applyDamage(int amount)
    {
        if (!isAttackable)
        {
            return;
        }
        // The hit counter advances before the death check, so hits on a dead boss are still
        // counted. With a limit of 3, the third hit resets the count and starts hideAppear.
        if (continousAttack)
        {
            continousAttackNumber++;
            if (continousAttackNumber >= continousAttackLimit)
            {
                continousAttackNumber = 0;
                if (isBOSS)
                {
                    StartCoroutine_Auto(hideAppear());
                }
                else
                {
                    StartCoroutine_Auto(hide());
                }
            }
        }
        // Hits landing during a flash are rejected, because flashBoss clears isAttackable.
        if (isDead || !isAttackable)
        {
            return;
        }
        if (hitSound && isAttackable)
        {
            audio.clip = hitSound;
            audio.Play();
            audio.loop = false;
        }
        health += amount;
        if (health <= 0 && !isDead)
        {
            // Health is clamped at 0. Die sets isDead before its first yield, so later hits return
            // at the check above and Die starts only once.
            health = 0;
            StartCoroutine_Auto(Die());
        }
        // The health bar receives the raw amount, not the clamped change.
        healthController.updateHealth(amount);
        StartCoroutine_Auto(flashBoss());
        if (!continousAttack)
        {
            StartCoroutine_Auto(hide());
        }
    }

    public virtual System.Collections.IEnumerator flashBoss()
    {
        isAttackable = false;
        float timer = 0;
        // The timer grows by one frame time per pass, while each pass waits 0.2 s. At a steady
        // 0.02 s frame time, three passes run, giving about 0.6 s of flashing and invulnerability.
        while (timer < 0.05f)
        {
            timer += UnityEngine.Time.deltaTime;
            bossMesh.renderer.materials[0].color = colors[1];
            yield return new UnityEngine.WaitForSeconds(0.1f);
            bossMesh.renderer.materials[0].color = colors[0];
            yield return new UnityEngine.WaitForSeconds(0.1f);
        }
        isAttackable = true;
    }

    public virtual void FacePlayer()
    {
        UnityEngine.Vector3 position = target.transform.position;
        // A factor of deltaTime × 80 is 1.6 at 0.02 s. Slerp clamps this to 1, so the parent
        // effectively snaps to face the target.
        transform.parent.transform.rotation = UnityEngine.Quaternion.Slerp(transform.parent.transform.rotation, UnityEngine.Quaternion.LookRotation(target.transform.position - transform.parent.transform.position), UnityEngine.Time.deltaTime * attackRotateSpeed);
    }

    public virtual void FaceDirection()
    {
        UnityEngine.Vector3 vel = bossRigidbody.velocity;
        // Rotation is skipped below a speed of about 1.73 (squared 3), where the velocity
        // direction is unreliable.
        if (!(vel.sqrMagnitude <= 3))
        {
            bossRigidbody.rotation = UnityEngine.Quaternion.Slerp(bossRigidbody.rotation, UnityEngine.Quaternion.LookRotation(vel.normalized), UnityEngine.Time.deltaTime * 10);
        }
    }

    public virtual System.Collections.IEnumerator fireProjectile()
    {
        UnityEngine.GameObject instantiatedProjectile = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(blastProjectile, horn.transform.position, UnityEngine.Quaternion.identity);
        // The aim is fixed at spawn time. The projectile is held at the horn for 0.25 s before
        // launch.
        UnityEngine.Vector3 targetDirection = target.transform.position - horn.transform.position;
        UnityEngine.Physics.IgnoreCollision(instantiatedProjectile.collider, theCollider);
        ignoreCollision(instantiatedProjectile.collider, "invWall");
        ignoreCollision(instantiatedProjectile.collider, "invWallObjects");
        ignoreCollision(instantiatedProjectile.collider, "boss-narwhal");
        float timer = 0;
        while (timer < 0.25f)
        {
            instantiatedProjectile.transform.position = horn.transform.position;
            timer += UnityEngine.Time.deltaTime;
            yield return null;
        }
        if (instantiatedProjectile.rigidbody)
        {
            // The direction is not normalized, so speed grows with distance: a target 10 units
            // away gives 30 units per second with projectileVelocity 3.
            instantiatedProjectile.rigidbody.velocity = targetDirection * projectileVelocity;
        }
    }

    public virtual void setState(string state)
    {
        // Each of the three known names leaves exactly one flag true. Any other string changes
        // nothing.
        if (state == ("taunting"))
        {
            isAttacking = false;
            isJumping = false;
            isTaunting = true;
        }
        else
        {
            if (state == ("attacking"))
            {
                isAttacking = true;
                isJumping = false;
                isTaunting = false;
            }
            else
            {
                if (state == ("jumping"))
                {
                    isJumping = true;
                    isAttacking = false;
                    isTaunting = false;
                }
            }
        }
    }

    public virtual void ignoreCollision(UnityEngine.Collider objectMain, string tag)
    {
        UnityEngine.GameObject[] objects = UnityEngine.GameObject.FindGameObjectsWithTag(tag);
        {
            UnityEngine.GameObject current = default(UnityEngine.GameObject);
            int index = 0;
            for (; index < objects.Length; ++index)
            {
                current = objects[index];
                // This object's own collider is skipped, as are tagged objects without a collider.
                if (current.GetComponent("Collider") && current != gameObject)
                {
                    UnityEngine.Physics.IgnoreCollision(objectMain, current.collider);
                }
            }
        }
    }

    public virtual void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (other.gameObject.tag == "Player" && !isDead)
        {
            // Random.Range with ints excludes the maximum, so the player takes 5 to 9.
            other.gameObject.SendMessage("ApplyDamage", UnityEngine.Random.Range(5, 10));
        }
    }

    public virtual System.Collections.IEnumerator Die()
    {
        // isDead is set first so FixedUpdate and applyDamage stop acting on the boss.
        isDead = true;
        transform.parent.animation.PlayQueued("narwhal-shrink", UnityEngine.QueueMode.PlayNow);
        shadow.enabled = false;
        destroyMinions();
        // The screech goes through audioMain because blastFireworks keeps swapping clips on the
        // other source.
        audioMain.clip = screechSound;
        audioMain.Play();
        yield return StartCoroutine_Auto(blastFireworks());
        // winLevel runs on LvManager, so it keeps going after this object is destroyed on the next
        // line.
        LevelScript.StartCoroutine_Auto(LevelScript.winLevel());
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual System.Collections.IEnumerator blastFireworks()
    {
        UnityEngine.GameObject[] fireworks = UnityEngine.GameObject.FindGameObjectsWithTag("fireworks");
        int index = 0;
        int count = fireworks.Length;
        // Fireworks fire 0.3 s apart and are followed by 1 s, so four fireworks hold Die for 2.2
        // s. Each tagged object needs a ParticleEmitter.
        while (index < count)
        {
            yield return new UnityEngine.WaitForSeconds(0.3f);
            ((UnityEngine.ParticleEmitter) fireworks[index].GetComponent(typeof(UnityEngine.ParticleEmitter))).emit = true;
            audio.clip = fireworksSound;
            audio.Play();
            index++;
        }
        yield return new UnityEngine.WaitForSeconds(1);
    }

    public virtual void destroyMinions()
    {
        // Every object tagged enemySnowball or spawn receives a "die" message.
        UnityEngine.GameObject[] igloos = UnityEngine.GameObject.FindGameObjectsWithTag("enemySnowball");
        {
            UnityEngine.GameObject igloo = default(UnityEngine.GameObject);
            int iglooIndex = 0;
            for (; iglooIndex < igloos.Length; ++iglooIndex)
            {
                igloo = igloos[iglooIndex];
                igloo.SendMessage("die");
            }
        }
        UnityEngine.GameObject[] spawnZones = UnityEngine.GameObject.FindGameObjectsWithTag("spawn");
        {
            UnityEngine.GameObject spawnZone = default(UnityEngine.GameObject);
            int spawnIndex = 0;
            for (; spawnIndex < spawnZones.Length; ++spawnIndex)
            {
                spawnZone = spawnZones[spawnIndex];
                spawnZone.SendMessage("die");
            }
        }
    }

    public virtual void miniNarwhalDie()
    {
        // The level is won directly, without the death sequence.
        LevelScript.StartCoroutine_Auto(LevelScript.winLevel());
    }

    public virtual void Main()
    {
    }

    private LvManager LevelScript;

    public UnityEngine.GameObject waterSplash;

    public UnityEngine.GameObject target;

    public bool isBOSS;

    public bool followPlayerX;

    public bool followPlayerZ;

    public bool facePlayer;

    public bool faceDirection;

    /// <summary>
    /// This multiplier is +1 to chase the player and -1 to flee.
    /// </summary>
    public float directionChange;

    public UnityEngine.Rigidbody bossRigidbody;

    public bool useRigidbody;

    /// <summary>
    /// This value scales the chase force. reSetup raises it by 7.
    /// </summary>
    public float bossSpeed;

    public UnityEngine.Projector shadow;

    private float rotateSpeed;

    public bool isDead;

    public int health;

    public float attackTimeDelta;

    public float attackRotateSpeed;

    public float damageMin;

    public float damageMax;

    public bool continousAttack;

    /// <summary>
    /// This is the number of counted hits that triggers hideAppear or hide in continuous mode.
    /// </summary>
    private int continousAttackLimit;

    private int continousAttackNumber;

    /// <summary>
    /// This multiplies the unnormalized vector from the horn to the target.
    /// </summary>
    public float projectileVelocity;

    public UnityEngine.GameObject blastProjectile;

    public UnityEngine.GameObject bossMesh;

    public UnityEngine.Color[] colors;

    public UnityEngine.Collider theCollider;

    public UnityEngine.GameObject horn;

    public float gravityCutoff;

    public HealthBossGUIController healthController;

    private bool canAttack;

    private bool isAttackable;

    private float idleTime;

    private bool switchReady;

    /// <summary>
    /// This accumulates frame time up to 10 seconds and then raises switchReady.
    /// </summary>
    private float switchTimer;

    private bool isIdle;

    private bool isTaunting;

    private bool isDiving;

    private bool isAttacking;

    private bool isJumping;

    private bool isHiding;

    /// <summary>
    /// The next boss state to enter: 0 jump, 1 attack, 2 taunt.
    /// </summary>
    private int stateCounter;

    private UnityEngine.Vector3 currentPosition;

    private UnityEngine.Vector3 direction;

    private CameraControllerMain cameraScript;

    /// <summary>
    /// This is the target position the X follow compares against.
    /// </summary>
    private UnityEngine.Vector3 lastPosition;

    private float defaultPositionY;

    public UnityEngine.Transform[] arenaLocations;

    public UnityEngine.GameObject bossDestroyedParticle;

    /// <summary>
    /// This is a second source, separate from the component's own audio, so that both can play
    /// together.
    /// </summary>
    public UnityEngine.AudioSource audioMain;

    public UnityEngine.AudioClip laughSound;

    public UnityEngine.AudioClip hitSound;

    public UnityEngine.AudioClip screechSound;

    public UnityEngine.AudioClip clickSound;

    public UnityEngine.AudioClip fireworksSound;
}

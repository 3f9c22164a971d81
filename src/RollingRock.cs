/*
 * Drives a falling or rolling rock that stays hidden until launched at a target and then either
 * bursts or rolls on, depending on isBomb. drop (or fall) shows the mesh and shadow and sets the
 * velocity. Ground or water triggers then call destroy, which sprays fading fragments, may spawn a
 * health pickup, hides the rock and hands it to resetScript for reuse. The private isDestroyed
 * flag pairs drop with destroy, so a rock already in flight cannot be dropped again until it has
 * been destroyed.
 */
using UnityEngine;
using System.Collections;

public class RollingRock : MonoBehaviour
{
    public MeshRenderer TargetMesh;
    public MeshRenderer RockMesh;

    public GameObject frag = null;
    public GameObject health;

    public bool isBomb = true;
    public bool hasHit = false;
    public float initialSpeed = 30;
    public GameObject shadow = null;
    public Transform target;

    public ResetPosition resetScript;
    public ParticleEmitter trailEmmiter;

    public float damageMin = 3;
    public float damageMax = 20;

    // For flaming rock
    public Color[] colors = new Color[]{};
    public int currentIndex;
    public float changeColourTime = 0.05f;
    private float lastChange;

    /// <summary>
    /// Starts true so the first drop is accepted; drop clears it and destroy sets it again.
    /// </summary>
    private bool isDestroyed = true;

    // sounds 
    public AudioClip destroySound;
    public AudioClip hitGroundSound;
    public AudioClip fallingSound;
    public AudioClip rollingSound;

    // fragment explode
    public int minPower = 5;
    public int maxPower = 10;
    private Vector3 itemLocation;

    void Start()
    {
        TargetMesh.enabled = false;
        RockMesh.enabled = false;
        if (shadow != null)
            shadow.active = false;
    }

    void FixedUpdateNOTUSING()
    {
        if (colors.Length > 0 && lastChange + changeColourTime < Time.time)
        {
            lastChange = Time.time;
            
            currentIndex = ++currentIndex % colors.Length;
            RockMesh.renderer.material.color = colors[currentIndex];
        }
    }

    public void fall()
    {
        RockMesh.enabled = true;
        rigidbody.useGravity = true;
        if (shadow != null)
            shadow.active = true;
        // spin like crazy
        rigidbody.AddRelativeTorque(Vector3.forward * -20, ForceMode.Impulse);
        // Both impulses act along the rock's local backward axis, so the launch direction follows
        // its rotation rather than the target.
        rigidbody.AddRelativeForce(Vector3.forward * -80, ForceMode.Impulse);

    }

    public void drop()
    {
        // Rejects the call while the rock is still in flight from an earlier drop.
        if (isDestroyed == false) return;

        isDestroyed = false;

        trailEmmiter.emit = true;

        this.audio.loop = false;
        // Restores the volume a fall into water muted.
        this.audio.volume = GAMESTATE.SFXVOLUME;
        this.audio.clip = fallingSound;
        this.audio.Play();

        RockMesh.enabled = true;
        // Places the shadow under the target before it is made visible below.
        addShadow();
        if (shadow != null)
            shadow.active = true;

        // Re-arms player damage for this flight; OnCollisionEnter sets it after one hit.
        hasHit = false;
        // Normalizing means initialSpeed alone sets launch speed: with 30, the rock moves at 30
        // units per second toward the target whatever the distance.
        Vector3 newDirec = (target.position - transform.position).normalized;
        rigidbody.velocity = newDirec * initialSpeed;
    }

    public IEnumerator dropAndDestroy()
    {
        drop();
        // drop leaves gravity as it was, so it is turned on here to make the rock arc for 0.6
        // seconds before it is destroyed without a bonus.
        rigidbody.useGravity = true;
        yield return new WaitForSeconds(0.6f);
        destroy(false);
    }

    public void applyDamage(int amount)
    {
        destroy(true);
    }

    public void destroy()
    {
        destroy(true); // with bonus
    }

    public void destroy(bool withBonus)
    {
        isDestroyed = true;

        // stop smoke trail
        trailEmmiter.emit = false;
        
        // play destroy sound
        if (destroySound)
        {
            this.audio.loop = false;
            this.audio.clip = destroySound;
            this.audio.Play();
        }
            

        // spray fragments
        itemLocation = transform.position;
        // itemLocation is stored first because only the first fragment spawns now; later ones
        // spawn on later frames, after resetScript has moved the rock.
        StartCoroutine(launchFragments());

        // add heart
        if (withBonus)
            addBonus();

        if (shadow != null)
            shadow.active = false;

        RockMesh.enabled = false;

        // Runs last so the fragment position and heart position are read before the rock is moved.
        resetScript.resetPositionRotation();        
    }

    public IEnumerator launchFragments()
    {
        // Spawns four fragments, one per frame because of the yield at the end of the loop.
        for (int i = 0; i < 4; i++)
        {
            // create
            Vector3 randomItemLocation = itemLocation;
            randomItemLocation.x += Random.Range(-1, 1);
            randomItemLocation.z += Random.Range(-1, 1);
            Quaternion randomRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
            GameObject fragInstance = Instantiate(frag, randomItemLocation,
                randomRotation) as GameObject;

            // Integer overload, so minPower 5 and maxPower 10 give 5 to 9; a toss of 8 gives a
            // side push between -4 and 4, used for both x and z.
            float tossPower = Random.Range(minPower, maxPower);
            // add some randonness to x & z, then launch
            float sidePower = Random.Range(-tossPower / 2, tossPower / 2);
            fragInstance.rigidbody.AddForce(
                new Vector3(sidePower, tossPower, sidePower)
                , ForceMode.Impulse);

            // fade away
            StartCoroutine(fadeOut(fragInstance));

            yield return null;
        }
    }

    public void addBonus()
    {
        // create heart
        Vector3 startPos = transform.position;
        // The heart appears 0.6 units below the rock.
        startPos.y -= 0.6f;

        GameObject heartInstance = Instantiate(health, startPos, Quaternion.identity) as GameObject; 
    }

    public IEnumerator fadeOut(GameObject theObject)
    {
        Color colorStart = theObject.renderer.material.color;
        Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 0);

        float duration = 1.0f;
        // Fades alpha to zero over one second of frame time, then waits another second before
        // destroying the fragment.
        for (float t=0.0f;t<duration;t+=Time.deltaTime)
        {
            theObject.renderer.material.color = Color.Lerp(colorStart, colorEnd, t / duration);
            yield return null;
        }

        yield return new WaitForSeconds(1);

        Destroy(theObject);
    }

    public void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Player" && !hasHit)
        {
            // Float overload, so damage lands anywhere from 3 up to 20.
            collisionInfo.gameObject.SendMessage("ApplyDamage", Random.Range(damageMin, damageMax));
            hasHit = true;
        }
    }

    // fragment or rolling
    public IEnumerator OnTriggerEnter(Collider collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "ground" && isBomb == true)
        {
            // Integer overload returns 0 to 9, so only 9 passes the test below: a one-in-ten
            // chance of dropping a heart.
            float bonusRoll = Random.Range(0, 10);
            if (bonusRoll > 8)
                destroy();
            else
                destroy(false);
        }
        else if (collisionInfo.gameObject.tag == "ground" && isBomb == false)
        {
            // remove shadow
            if (shadow != null)
                shadow.active = false;

            trailEmmiter.emit = false;
            // A non-bomb rock keeps moving under gravity instead of being destroyed.
            rigidbody.useGravity = true;

            this.audio.clip = hitGroundSound;
            this.audio.loop = true;
            this.audio.Play();
            // Waits the impact clip's length before the rolling sound replaces it.
            yield return new WaitForSeconds(this.audio.clip.length);
            this.audio.clip = rollingSound;
            this.audio.loop = true;
            this.audio.Play();
        }
        else if (collisionInfo.gameObject.tag == "water")
        {
            // Silences the destroy sound for a splash; drop restores the volume.
            this.audio.volume = 0;
            destroy(false);
        }
    }

    public void addShadow()
    {
        RaycastHit hit = new RaycastHit();
        // Casts up to 100 units along the target's own down axis.
        Vector3 downDirection = target.TransformDirection(-Vector3.up);
        Vector3 newForward = target.forward;
        bool result = Physics.Raycast(target.position, downDirection, out hit, 100);
        if (result)
        {
            // Removes the normal's component from the target's forward, giving a direction lying
            // in the hit surface so the shadow keeps its heading on slopes.
            Vector3 projectedVector = newForward - Vector3.Dot(newForward, hit.normal) * hit.normal;
            
            if (shadow != null)
            {
                shadow.transform.rotation = Quaternion.LookRotation(projectedVector, hit.normal);
                shadow.transform.position = hit.point;
                Vector3 shadowPosition = shadow.transform.position;
                // Lifted 0.01 so it sits just above the hit surface.
                shadowPosition.y = shadowPosition.y + 0.01f;
                shadow.transform.position = shadowPosition;
            }
        }
    }

    public void showShadow()
    {
        if (shadow != null)
            shadow.active = true;
    }

    public void removeShadow()
    {
        if (shadow != null)
            shadow.active = false;
    }

}

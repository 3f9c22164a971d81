/*
 * Handles a breakable sphere that opens the boss arena. Each call to destroy counts a hit, and the
 * fourth call scatters fading fragments and switches the scene to the boss fight. A hit plays a
 * sound and briefly flashes the material. The break saves the position, parks the sphere far
 * below, and leaves its coroutines running to spawn, fade and remove the fragments.
 */
using System.Collections;

[System.Serializable]
public class MountianSphereTrigger : UnityEngine.MonoBehaviour
{
    public CameraControllerMain cameraScript;
    public BossWizardController boss;
    public ArenaMountian arena;
    public UnityEngine.GameObject arenaGameObject;
    public ScoreGUIController scoreController;
    public LvManager levelManager;
    public UnityEngine.GameObject frag;
    public UnityEngine.GameObject ventEmitter;
    public UnityEngine.GameObject cameraTrigger;
    public int hitCount;
    public int minPower = 20;
    public int maxPower = 30;
    public UnityEngine.Color[] colors = new UnityEngine.Color[2];
    private UnityEngine.Vector3 itemLocation;
    public UnityEngine.AudioClip hitSound;
    public UnityEngine.AudioClip destroySound;
    public void Start()
    {
        cameraScript = ((UnityEngine.Camera.main).GetComponent("CameraControllerMain") as CameraControllerMain);
    }

    public System.Collections.IEnumerator destroy()
    {
        // hitCount goes 0→1→2→3 over the first three calls, each only a flash; only a call with
        // hitCount already at 3 breaks the sphere.
        if (hitCount < 3)
        {
            hitCount += 1;
            if (hitSound)
            {
                this.audio.clip = hitSound;
                this.audio.Play();
            }
            StartCoroutine(flash());
        }
        else
        {
            if (destroySound)
            {
                this.audio.clip = destroySound;
                this.audio.Play();
            }
            // Saved before the move below, since launchFragments spawns later fragments on later
            // frames and would otherwise read the parked position.
            itemLocation = this.transform.position;
            StartCoroutine(launchFragments());
            arenaGameObject.SetActiveRecursively(true);
            arena.setupArena();
            scoreController.animateOut();
            levelManager.playBossMusic();
            cameraScript.StartCoroutine(cameraScript.shake());
            // Parked out of sight rather than destroyed, so the fragment and fade coroutines
            // started on this component keep running.
            this.transform.position = new UnityEngine.Vector3(0, -2000, 0);
            yield return new UnityEngine.WaitForSeconds(3);
        }
    }

    public System.Collections.IEnumerator launchFragments()
    {
        int i = 0;
        while (i < 8)
        {
            UnityEngine.Vector3 randomItemLocation = itemLocation;
            // The int overload of Random.Range excludes its max, so each offset is -1 or 0.
            randomItemLocation.x = (randomItemLocation.x + UnityEngine.Random.Range(-1, 1));
            randomItemLocation.z = (randomItemLocation.z + UnityEngine.Random.Range(-1, 1));
            UnityEngine.Quaternion randomRotation = UnityEngine.Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
            UnityEngine.GameObject fragInstance = (UnityEngine.Object.Instantiate(frag, randomItemLocation, randomRotation) as UnityEngine.GameObject);
            // With the defaults this is a whole number from 20 to 29, and the sideways push is up
            // to half of it in either direction.
            float tossPower = UnityEngine.Random.Range(minPower, maxPower);
            float sideForce = UnityEngine.Random.Range(-tossPower / 2, tossPower / 2);
            fragInstance.transform.localScale = new UnityEngine.Vector3(5, 5, 5);
            fragInstance.rigidbody.AddForce(new UnityEngine.Vector3(sideForce, tossPower, sideForce), UnityEngine.ForceMode.Impulse);
            StartCoroutine(fadeOut(fragInstance));
            yield return null;
            i += 1;
        }
    }

    public System.Collections.IEnumerator fadeOut(UnityEngine.GameObject theObject)
    {
        UnityEngine.Color colorStart = theObject.renderer.material.color;
        UnityEngine.Color colorEnd = new UnityEngine.Color(colorStart.r, colorStart.g, colorStart.b, 0);
        float duration = 1.0f;
        float t;
        t = 0;
        while (t < duration)
        {
            theObject.renderer.material.color = UnityEngine.Color.Lerp(colorStart, colorEnd, t / duration);
            yield return null;
            t += UnityEngine.Time.deltaTime;
        }
        // Stays fully transparent for one more second before the fragment is removed.
        yield return new UnityEngine.WaitForSeconds(1);
        UnityEngine.Object.Destroy(theObject);
    }

    public System.Collections.IEnumerator flash()
    {
        // Needs at least two colors: index 1 is the hit color for a quarter second, and index 0 is
        // the resting color.
        this.renderer.materials[0].color = colors[1];
        yield return new UnityEngine.WaitForSeconds(0.25f);
        this.renderer.materials[0].color = colors[0];
    }

    public void Main()
    {
    }
}

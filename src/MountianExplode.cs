/*
 * Plays a staged destruction once Explode is started as a coroutine. It turns on the dust
 * particles and the destroy sound, then runs two coroutines side by side that stagger the rock
 * drops and the fireworks. Two seconds in, it reveals and animates the player dummy, and three
 * seconds later it starts the level manager's win coroutine.
 */
using System.Collections;

[System.Serializable]
public class MountianExplode : UnityEngine.MonoBehaviour
{
    public UnityEngine.ParticleEmitter particles;
    public RollingRock[] rocks;
    public UnityEngine.ParticleEmitter[] fireworks;
    public UnityEngine.AudioClip fireworksSound;
    public UnityEngine.AudioSource audio2;
    public UnityEngine.AudioClip destroySound;
    public void Start()
    {
    }

    public void Update()
    {
    }

    public System.Collections.IEnumerator Explode()
    {
        particles.emit = true;
        this.audio.clip = destroySound;
        this.audio.Play();
        StartCoroutine(blastRocks());
        StartCoroutine(blastFireworks());
        // These waits count from the start of Explode, not from the end of the two coroutines, so
        // the dummy shows at 2 s and the win starts at 5 s while rocks or fireworks may still be
        // going.
        yield return new UnityEngine.WaitForSeconds(2);
        UnityEngine.GameObject player = UnityEngine.GameObject.Find("plopdummy");
        player.SetActiveRecursively(true);
        player.animation.Play("plop-flytocamera");
        yield return new UnityEngine.WaitForSeconds(3);
        LvManager LevelScript = FindObjectOfType(typeof(LvManager)) as LvManager;
        LevelScript.StartCoroutine(LevelScript.winLevel());
    }

    public System.Collections.IEnumerator blastRocks()
    {
        int i = 0;
        while (i < rocks.Length)
        {
            RollingRock rock = rocks[i];
            // Each drop runs on the rock's own component, so its lifetime follows the rock, not
            // this object.
            rock.StartCoroutine(rock.dropAndDestroy());
            yield return new UnityEngine.WaitForSeconds(0.5f);
            i += 1;
        }
    }

    public System.Collections.IEnumerator blastFireworks()
    {
        int i = 0;
        while (i < fireworks.Length)
        {
            UnityEngine.ParticleEmitter firework = fireworks[i];
            firework.emit = true;
            // All fireworks share one second audio source, so each one restarts the clip, at 0,
            // 0.3, 0.6 s and so on.
            audio2.clip = fireworksSound;
            audio2.Play();
            yield return new UnityEngine.WaitForSeconds(0.3f);
            i += 1;
        }
    }

    public void Main()
    {
    }
}

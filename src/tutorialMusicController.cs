/*
 * Keeps one music player across scene loads: the first instance survives, and later copies destroy
 * themselves. Playback starts at full volume. A once-per-second check fades the music out when
 * stopAudio is set, and it stops checking after that.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class tutorialMusicController : MonoBehaviour
{
    private GAMESTATE gameState;
    [System.NonSerialized]
    private static bool created;
    public bool stopAudio;


    static tutorialMusicController()
    {
    }

    public virtual void Awake()
    {
        // created is static, so it stays set across scene loads, and every later instance takes
        // the destroy branch.
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
            Destroy(gameObject);
    }

    public virtual void Start()
    {
        audio.volume = 1;
        audio.Play();
        InvokeRepeating("checkToKill", 1, 1);
    }

    public virtual void checkToKill()
    {
        if (stopAudio)
        {
            CancelInvoke("checkToKill");
            StartCoroutine(fadeMusicOut());
        }
    }

    public virtual IEnumerator fadeMusicIn()
    {
        int i = 0;
        // Steps the volume from 0 to 0.98 by 0.01, one step per frame, and then sets it to 1;
        // fadeMusicOut runs the same way from 0.99 down to 0.
        while (i < 99)
        {
            audio.volume = i * 0.01f;
            yield return null;
            i++;
        }
        audio.volume = 1;
    }

    public virtual IEnumerator fadeMusicOut()
    {
        int i = 99;
        while (i > 0)
        {
            audio.volume = i * 0.01f;
            yield return null;
            i--;
        }
        audio.volume = 0;
    }

    public virtual void turnOffMusic()
    {
        audio.volume = 0;
    }

    public virtual void Main()
    {
    }
}

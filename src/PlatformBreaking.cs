/*
 * Plays the crack clip at normal pitch on this object's AudioSource whenever a Player-tagged
 * collider enters its trigger.
 */
using UnityEngine;

[System.Serializable]
public class PlatformBreaking : MonoBehaviour
{
    public AudioClip crackSound;

    public virtual void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            audio.pitch = 1f;
            audio.clip = crackSound;
            audio.Play();
        }
    }
}

/*
 * Drops a platform shortly after the player lands on it. Start ignores collisions with colliders
 * tagged water that exist at that moment. A player collision plays a randomly varied sound, waits
 * half a second, then turns on gravity. A water collision freezes its position.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PlatformFalling : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {
        ignoreCollision("water");
    }

    public virtual IEnumerator OnCollisionEnter(Collision collisionInfo)
    {

        if (collisionInfo.gameObject.tag == "Player")
        {
            audio.pitch = Random.Range(0.5f, 1.5f);
            audio.volume = Random.Range(0.5f, 1f);
            audio.Play();
            // Because the handler returns IEnumerator, Unity runs it as a coroutine, so this wait
            // delays the fall without stalling the frame.
            yield return new WaitForSeconds(0.5f);
            // The = assignment replaces earlier constraints and |= then adds rotation locks,
            // leaving vertical movement and x-axis tilt free.
            rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            rigidbody.constraints |= RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            rigidbody.useGravity = true;
        }

        if (collisionInfo.gameObject.tag == "water")
        {
            rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
            rigidbody.constraints |= RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        }
    }

    public virtual void ignoreCollision(string tag)
    {
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag(tag);

        foreach (GameObject obstacle in obstacles) { 
            if (obstacle.GetComponent("Collider") && obstacle != gameObject && collider) { 
                Physics.IgnoreCollision(collider, obstacle.collider);
            }
        }
    }
}

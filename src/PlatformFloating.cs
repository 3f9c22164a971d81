/*
 * Lets a floating platform tip under the player and settle back afterwards. Start stores the local
 * rotation and position, and removes the Rigidbody when isStationary is set. When the player
 * leaves, easeToRest turns the platform back toward the stored rotation while ease stays true.
 * Landing again clears ease, which ends that loop. bobDown pushes the body down while it is above
 * y=0 and not easing.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PlatformFloating : MonoBehaviour
{
    bool ease;
    public bool isStationary;
    private Quaternion defaultRotation;
    private Vector3 defaultPosition;

    public virtual void Start()
    {
        defaultRotation = transform.localRotation;
        defaultPosition = transform.localPosition;

        if (isStationary)
            Destroy(rigidbody);
    }

    public virtual IEnumerator easeToRest()
    {
        if (isStationary)
            yield break;
        float elapsedTime = 0;
        // Runs about one second. Each frame closes 2*deltaTime/(time left) of the remaining angle,
        // so the tilt shrinks with the square of the time left and is gone at one second.
        while (elapsedTime < 1 && transform.localRotation != defaultRotation && ease)
        {
            // With elapsedTime 0.5 and deltaTime 0.02, the factor is 0.04/0.5 = 0.08, so 8% of the
            // remaining angle closes that frame.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, defaultRotation, Time.deltaTime * 2 / (1 - elapsedTime));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        ease = false;
    }

    public virtual IEnumerator bobDown()
    {
        while (transform.position.y > 0 && !ease)
        {
            // The impulse repeats every frame until y reaches 0 or easing begins.
            rigidbody.AddForce(new Vector3(0, -1000, 0), ForceMode.Impulse);
            yield return null;
        }
    }

    public virtual void OnCollisionExit(Collision collisionInfo)
    {

        if (collisionInfo.gameObject.tag == "Player")
        {
            // ease must be true before the coroutine starts, or easeToRest's loop exits at once.
            ease = true;
            StartCoroutine(easeToRest());
        }
    }

    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Player")
            ease = false;
    }

    public virtual void ignoreCollision(string tag)
    {
        GameObject[] obstacles = GameObject.FindGameObjectsWithTag(tag);

        foreach (GameObject obstacle in obstacles)
        {
            if (obstacle.GetComponent("Collider")
                && obstacle != gameObject
                && collider)
            {
                Physics.IgnoreCollision(collider, obstacle.collider);
            }
        }
    }
}

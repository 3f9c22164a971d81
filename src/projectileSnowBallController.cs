/*
 * A snowball that cycles its mesh colour through colors. On its first contact with the player it
 * deals damage, and on its first contact with the ground it bursts. Start removes it after 4 s. A
 * hit turns on the crash particles, and CleanUp removes it half a second later.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class projectileSnowBallController : MonoBehaviour
{
    public ParticleEmitter snowCrash;
    public GameObject snowMesh;
    public bool hasHit;
    public float damageMin;
    public float damageMax;
    public Color[] colors;
    public int currentIndex;
    public float changeColourTime;
    private float lastChange;


    public projectileSnowBallController()
    {
        damageMin = 3;
        damageMax = 20;
        colors = new Color[0];
        changeColourTime = 0.05f;
    }

    public virtual void FixedUpdate()
    {
        if (colors.Length > 0)
        {
            // Changes colour at the first fixed step after changeColourTime has passed; with 3
            // colours the index runs 1, 2, 0, 1.
            if (!(lastChange + changeColourTime >= Time.time))
            {
                lastChange = Time.time;
                currentIndex = (currentIndex + 1) % colors.Length;
                snowMesh.renderer.material.color = colors[currentIndex];
            }
        }
    }

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(4);
        Destroy(gameObject);
    }

    public virtual IEnumerator CleanUp()
    {
        yield return new WaitForSeconds(0.5f);
        snowCrash.emit = false;
        Destroy(gameObject);
    }

    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Player" && !hasHit)
        {
            // Damage is a float drawn between damageMin and damageMax, 3 to 20 by default.
            collisionInfo.gameObject.SendMessage("ApplyDamage", UnityEngine.Random.Range(damageMin, damageMax));
            snowCrash.emit = true;
            StartCoroutine(CleanUp());
            // hasHit makes the first player or ground collision the only one that acts.
            hasHit = true;
        }
        else
        {
            if (collisionInfo.gameObject.tag == "ground" && !hasHit)
            {
                snowCrash.emit = true;
                StartCoroutine(CleanUp());
                hasHit = true;
            }
        }
    }

    public virtual void Main()
    {
    }
}

/*
 * Turns hits into a staged destruction that opens the boss fight. Each applyDamage call counts as
 * one hit: the first three play hitSound and flash the mesh, and the fourth scatters eight fading
 * fragments, sets up the boss and arena, disables the camera trigger's collider, hides the score,
 * switches to boss music and starts the camera shake and the boss camera move. The fragment, fade
 * and flash coroutines run on this component, so the object is moved far below the scene instead
 * of being destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class DestructableMountianTrigger : MonoBehaviour
{
    public CameraControllerCircle cameraScript;
    public BossWizardController boss;
    public ArenaMountian arena;
    public GameObject arenaGameObject;
    public ScoreGUIController scoreController;
    public LvManager levelManager;
    public GameObject frag;
    public GameObject ventEmitter;
    public GameObject cameraTrigger;
    public int hitCount;
    public int minPower = 20;
    public int maxPower = 30;
    public Color[] colors = new Color[2];
    private Vector3 itemLocation;
    public AudioClip hitSound;
    public AudioClip destroySound;
    /// <summary>
    /// The amount is ignored; only the number of calls matters.
    /// </summary>
    public virtual void  applyDamage(float amount)
    {
        StartCoroutine(destroy());
    }
    public virtual IEnumerator destroy()
    {
        // hitCount goes 0, 1, 2, 3 across the first three calls, so the fourth call, with hitCount
        // at 3, takes the else branch.
        if(hitCount < 3)
        {
            hitCount += 1;
            if(hitSound)
            {
                audio.clip = hitSound;
                audio.Play();
            }
            StartCoroutine(flash());
        }
        else
        {
            if(destroySound)
            {
                audio.clip = destroySound;
                audio.Play();
            }
            StartCoroutine(launchFragments());
            boss.setupBoss();
            arenaGameObject.SetActiveRecursively(true);
            arena.setupArena();
            cameraTrigger.collider.enabled = false;
            scoreController.animateOut();
            levelManager.playBossMusic();
            // The camera coroutines are started on cameraScript, so they run on the camera's
            // object rather than on this one.
            cameraScript.StartCoroutine(cameraScript.shake());
            itemLocation = transform.position;
            // Moving rather than destroying keeps this component, and the coroutines started on
            // it, running.
            this.transform.position = new Vector3(0,- 2000,0);
            cameraScript.StartCoroutine(cameraScript.arenaCameraBoss());
            // The vent emitter is removed three seconds after the destruction begins.
            yield return new WaitForSeconds(3);
            UnityEngine.Object.Destroy(ventEmitter);
        }
    }

    public virtual IEnumerator  launchFragments()
    {
        int i = 0;
        while(i < 8)
        {
            Vector3 randomItemLocation = itemLocation;
            // These calls use the integer Range overload, so each offset is -1 or 0.
            randomItemLocation.x += UnityEngine.Random.Range(- 1,1);
            randomItemLocation.z += UnityEngine.Random.Range(- 1,1);
            Quaternion randomRotation = Quaternion.Euler(0,UnityEngine.Random.Range(0,360),0);
            GameObject fragInstance = (GameObject)GameObject.Instantiate(frag, randomItemLocation, randomRotation);
            // The integer overload gives 20 to 29 with the defaults. For tossPower 24, sideForce falls
            // between -12 and 12. It is used for both x and z, so fragments fly out on a diagonal.
            float tossPower = UnityEngine.Random.Range(minPower,maxPower);
            float sideForce = UnityEngine.Random.Range((- tossPower / 2),tossPower / 2);
            fragInstance.rigidbody.AddForce(new Vector3(sideForce,tossPower,sideForce), ForceMode.Impulse);
            StartCoroutine(fadeOut(fragInstance));
            // Yielding once per fragment spreads the eight spawns over eight frames.
            yield return null;
            i++;
        }
    }
    
    public virtual IEnumerator  fadeOut( GameObject theObject)
    {
        Color colorStart = theObject.renderer.material.color;
        Color colorEnd = new Color(colorStart.r,colorStart.g,colorStart.b,0);
        float duration = 1.0f;
        float t = default(float);
        t = 0;
        while(t < duration)
        {
            // Only alpha changes: at t 0.5 the alpha is half its starting value.
            theObject.renderer.material.color = Color.Lerp(colorStart, colorEnd, (t / duration));
            yield return null;
            t += Time.deltaTime;
        }
        // The fully faded fragment lingers one more second before it is destroyed, about two
        // seconds after it was spawned.
        yield return new WaitForSeconds(1);
        Destroy(theObject);
    }
    
    public virtual IEnumerator  flash()
    {
        // colors needs at least two entries: index 1 is the flash color, and index 0 is the color
        // restored after 0.25 seconds.
        renderer.materials[0].color = colors[1];
        yield return new WaitForSeconds(0.25F);
        renderer.materials[0].color = colors[0];
    }
}

/*
 * Plays the splash clip at pitch 1 on entering a water-tagged trigger and at pitch 1.2 on leaving
 * one. It damages Player-tagged objects only while this object's NarwhalController is not dead.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NarwhalHorn : MonoBehaviour
{
	public AudioClip splashSound;

	public virtual void  OnTriggerEnter( Collider other)
	{
		if (other.gameObject.tag == "water") {
			audio.pitch = 1;
			audio.clip = splashSound;
			audio.Play();
		} else if (other.gameObject.tag == "Player") {
			if (GetComponent(typeof(NarwhalController))
				&& !((NarwhalController)GetComponent(typeof(NarwhalController))).isDead) {
				
				// The int form of Range excludes 20, so damage is 5 to 19.
				other.gameObject.SendMessage("ApplyDamage", UnityEngine.Random.Range(5, 20));
			}
		}
	}

	public virtual void  OnTriggerExit( Collider other)
	{
		if (other.gameObject.tag == "water") {
			audio.pitch = 1.2f;
			audio.clip = splashSound;
			audio.Play();
		}
	}

	public void Main()
	{
	}
}

/*
 * Removes itself 4 seconds after spawning. On its first collision it switches from spin to blast
 * particles, drops its Rigidbody so it stops moving, and is destroyed 1.5 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NarwhalProjectile : MonoBehaviour
{
	public bool hasHit;
	public float damageMin = 3;
	public float damageMax = 20;
	public ParticleEmitter blastParticle;
	public ParticleEmitter spinParticle;

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(4);
		Destroy(gameObject);
	}

	public virtual IEnumerator CleanUp()
	{
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}

	public virtual void  OnCollisionEnter(Collision collisionInfo)
	{
		// hasHit stops later contacts from damaging the Player again. The float form of Range
		// gives a value between damageMin and damageMax, which default to 3 and 20.
		if (collisionInfo.gameObject.tag == "Player" && !hasHit) {
			collisionInfo.gameObject.SendMessage("ApplyDamage", UnityEngine.Random.Range(damageMin, damageMax));
			blastParticle.emit = true;
			spinParticle.emit = false;
			Destroy(GetComponent<Rigidbody>());
			_ = StartCoroutine_Auto(CleanUp());
		} else {
			blastParticle.emit = true;
			spinParticle.emit = false;	
			Destroy(GetComponent<Rigidbody>());
			_ = StartCoroutine_Auto(CleanUp());
		}
		hasHit = true;
	}

	public void Main()
	{
	}
}

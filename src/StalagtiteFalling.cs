/*
 * Drives a reusable falling hazard. fall restores the starting pose, shakes the object for a
 * random delay, then turns on gravity and the shadow. If it hits the player before landing, it
 * deals 10 damage; once it lands on the ground it becomes harmless. destroy plays a sound once and
 * fades the material out. The object is then parked far below and made opaque again, ready for the
 * next fall.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StalagtiteFalling : MonoBehaviour
{
	public PlayerStatus playerStatus;
	public Projector shadow;
	public bool doDestroy = false;
	
	int minPower = 2;
	int maxPower = 5;
	
	public AudioClip destroySound;
	
	public ResetPosition resetScript;
	
	
	bool canHurt = true;
	bool isDestroyed;
	
	public virtual IEnumerator fall ()
	{
		resetScript.resetPositionRotation();
		animation.Play("stalactite-shake");
		// Random.Range with integer arguments excludes the maximum, so the shake lasts 0 or 1
		// second.
		yield return new WaitForSeconds(Random.Range(0,2));
		animation.Stop();
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = true;
		shadow.enabled = true;
		isDestroyed = false;
		canHurt = true;
		
		if (doDestroy) {
			yield return new WaitForSeconds(1.5f);
			
			destroy();
		}
	}
	
	public virtual void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == "Player") {
			destroy();
			
			if (canHurt)
				playerStatus.StartCoroutine_Auto(playerStatus.ApplyDamage(10));
			
		} else if (other.gameObject.tag == "ground") {
			if (!isDestroyed)
				canHurt = false;
			
			shadow.enabled = false;
		}
	}
	
	public virtual void destroy() {
		// This guard keeps a player hit and the doDestroy timer from starting two fades.
		if (isDestroyed)
			return;
		
		isDestroyed = true;
		
		if (destroySound) {
			audio.clip = destroySound;
			audio.Play();
		}
		
		StartCoroutine_Auto(fadeOut(gameObject));
	}
	
	public virtual IEnumerator fadeOut(GameObject theObject)
    {
        Color colorStart = theObject.renderer.material.color;
        Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 0f);
        float duration = 1f;
        float t;

        shadow.enabled = false;
        
        //Loop over 1 second
        t = 0;
        while(t < duration)
        { 
            //Change color
            theObject.renderer.material.color = Color.Lerp(colorStart, colorEnd, t/duration);
            yield return null;          
            t += Time.deltaTime;
        }
        
        yield return new WaitForSeconds(1);
        
		rigidbody.useGravity = false;
		// Moving to y = -1000 with gravity off keeps the object out of play until fall resets its
		// position.
		transform.position = transform.position = new Vector3(transform.position.x, -1000, transform.position.z);
		
		Color orgColor = renderer.material.color;
		orgColor.a = 1;
		renderer.material.color = orgColor;
		isDestroyed = false;
		
    }
}

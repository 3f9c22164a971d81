/*
 * Ring hazard: startRing shows it, fades it in, plays its grow animation and scrolls its texture,
 * then after five seconds runs stopRing, which fades it out and hides it. isActive links these
 * steps: it allows damage in OnTriggerEnter and keeps moveTexture looping, so clearing it in
 * stopRing also ends the scrolling.
 */
using UnityEngine;
using System.Collections;

public class RingOfFire : MonoBehaviour {
	public float moveAmount;
	public float moveOffest;
	private bool isActive;
	
	public RingOfFire() {
		moveAmount = .0001f;
	}
	
	void OnTriggerEnter (Collider collisionInfo) {
		// Only hurts while active, with a random damage of 10 to 30 sent as a float, the type
		// ApplyDamage takes.
		if(collisionInfo.gameObject.tag == "Player" && isActive)
			collisionInfo.gameObject.SendMessage("ApplyDamage", UnityEngine.Random.Range(10.0f, 30.0f));
	}
	
	void Update () {
	}
	
	public IEnumerator startRing () {
		isActive = true;
		renderer.enabled = true;
		StartCoroutine(fadeIn(0.5f));
		animation.Play("ring-of-fire-grow");
		StartCoroutine(moveTexture());
		yield return new WaitForSeconds(5);
		StartCoroutine(stopRing());
	}
	
	public IEnumerator stopRing () {
		StartCoroutine(fadeOut(0.5f));
		yield return new WaitForSeconds(.5f);
		renderer.enabled = false;
		animation.Stop();
		isActive = false;
	}
	
	/// <summary>
	/// Each frame the offset grows by moveAmount on both axes and returns to 0 once it passes 1; at
	/// the default 0.0001 one cycle takes about 10,000 frames.
	/// </summary>
	public IEnumerator moveTexture () {
		while(isActive) {
			moveOffest += moveAmount;
			if(moveOffest >1)
				moveOffest = 0;
			Vector2 offset = new Vector2(moveOffest, moveOffest);
			renderer.material.SetTextureOffset ("_MainTex", offset);
			yield return null;
		}
	}
	
	/// <summary>
	/// Both fades change only the alpha of the first material, from its current value toward 0 or 1
	/// over the given seconds, and keep its colour.
	/// </summary>
	public IEnumerator fadeOut (float duration) {
		Color colorStart = renderer.materials[0].color;
		Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 0);

		float t = 0;
		t = 0;
		while(t < duration) {
		  renderer.materials[0].color = Color.Lerp( colorStart, colorEnd, t/duration ) ;
		  yield return null;
		  t += Time.deltaTime;
		}
	}
	
	public IEnumerator fadeIn (float duration) {
		Color colorStart = renderer.materials[0].color;
		Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 1);

		float t = 0;
		t = 0;
		while(t < duration) {
		  renderer.materials[0].color = Color.Lerp( colorStart, colorEnd, t/duration ) ;
		  yield return null;
		  t += Time.deltaTime;
		}
	}
	
	void Main () {
		
	}
}

/*
 * Plays a splash sequence: after one second the logo fades to transparent over one second, and a
 * second after that the TitleScreen level loads.
 */
using UnityEngine;
using System.Collections;

public class PromoScreen : MonoBehaviour {
	private bool timeBomb = false;	
	public bool isDemo;
	public GameObject trialScreen;
	public GameObject spinFallLogo;
	
	
	IEnumerator Start () {
		yield return new WaitForSeconds(1);
		// The fade is started without waiting on it, so the next one-second wait is what lets it
		// finish before checkTrialPeriod loads the next level.
		StartCoroutine(fadeOut(spinFallLogo, 1.0f ));
		yield return new WaitForSeconds(1);
		checkTrialPeriod();
		
		
	}
	
	public void loadNextScreen () {
		Application.LoadLevel("TitleScreen");
	}
	
	public void checkTrialPeriod () {
			print(System.DateTime.Now.Year);
			loadNextScreen();
	}

	/// <summary>
	/// Only the alpha of the first material changes, moving linearly from its current value. For
	/// example, halfway through a one-second fade-out from alpha 1, the alpha is about 0.5.
	/// </summary>
	public IEnumerator fadeIn (GameObject @object, float duration) {
		Color colorStart = @object.renderer.materials[0].color;
		Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 1);

		float t = 0;
		t = 0;
		while(t < duration) {
		  @object.renderer.materials[0].color = Color.Lerp( colorStart, colorEnd, t/duration ) ;
		  yield return null;
		  t += Time.deltaTime;
		}
	}
	
	public IEnumerator fadeOut (GameObject @object, float duration) {
		Color colorStart = @object.renderer.materials[0].color;
		Color colorEnd = new Color(colorStart.r, colorStart.g, colorStart.b, 0);

		float t = 0;
		t = 0;
		while(t < duration) {
		  @object.renderer.materials[0].color = Color.Lerp( colorStart, colorEnd, t/duration ) ;
		  yield return null;
		  t += Time.deltaTime;
		}
	}

	void Main () {
		
	}
}

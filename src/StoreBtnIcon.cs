/*
 * Drives a store toggle button: a click opens the StoreController on one screen and freezes game
 * time, or closes the store and resumes time if it is already open. While isGlowing is set, a
 * coroutine pulses glowObject's material alpha up and down. In tutorial mode, opening first grants
 * coins and shows the Lives screen, and closing advances the tutorial.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StoreBtnIcon : MonoBehaviour {

	public bool isTutorial;
	public GameObject glowObject;
	public bool isGlowing = true;
	private StoreController storeController;

	// Use this for initialization
	public void Start () {
		storeController = FindObjectOfType(typeof(StoreController)) as StoreController;
		
		if (isGlowing) StartCoroutine(Glow());
	}

	/// <summary>
	/// Each cycle fades in for 0.5 seconds and then out for 0.5 seconds; clearing isGlowing ends
	/// the loop only after the current cycle has finished.
	/// </summary>
	public IEnumerator Glow(){
		isGlowing = true;
		while (isGlowing){
			yield return StartCoroutine(fadeIn(glowObject));
			yield return StartCoroutine(fadeOut(glowObject));
		}
	}
	
	public void OnClick(){
		if (storeController.storeIsOpen)
			CloseStore();
		else
			StartCoroutine(LoadStore());
	}
	
	public IEnumerator LoadStore(){
		// The tutorial path grants 300 coins and waits one frame before it opens the Lives screen.
		if (isTutorial){
			CoinsGUIController coinsController = FindObjectOfType(typeof(CoinsGUIController)) as CoinsGUIController;
			coinsController.updateCoins(300);
			yield return null;
			storeController.loadStoreWithScreen("Lives");
		}
		else
			storeController.loadStoreWithScreen("Health");
		
		// Game time stays frozen until CloseStore sets the scale back to 1.
		Time.timeScale = 0F;
	}
	
	public void CloseStore(){
		if (isTutorial){
			TutorialController tutorialController = FindObjectOfType(typeof(TutorialController)) as TutorialController;
			if (tutorialController) tutorialController.StartCoroutine(tutorialController.NextTutorial());
		}
		
		storeController.closeStore();
		Time.timeScale = 1F;
	}
	
	public IEnumerator fadeIn(GameObject theObject){
		Color colorStart = theObject.renderer.material.color;
		Color colorEnd = new Color( colorStart.r , colorStart.g , colorStart.b , 1 );
		
		float duration = 0.5F;
		// The loop stops once t passes 0.5, so the last alpha written falls just short of the
		// target, and the next fade starts from that value.
		for ( float t = 0.0F ; t < duration ; t += Time.deltaTime) {
			theObject.renderer.material.color = Color.Lerp(colorStart,colorEnd,t/duration);
			yield return null;
		}
	}
	
	public IEnumerator fadeOut(GameObject theObject){
		Color colorStart = theObject.renderer.material.color;
		Color colorEnd = new Color( colorStart.r , colorStart.g , colorStart.b , 0 );
		
		
		float duration = 0.5F;
		for ( float t = 0.0F ; t < duration ; t += Time.deltaTime) {
			theObject.renderer.material.color = Color.Lerp(colorStart,colorEnd,t/duration);
			yield return null;
		}
	}

}

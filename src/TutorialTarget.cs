/*
 * Advances the tutorial the first time the player enters this trigger, starting NextTutorial on
 * the scene's TutorialController so that the coroutine runs on that object.
 */
using UnityEngine;

public class TutorialTarget : MonoBehaviour {
	private TutorialController tutorialController;
	private bool isActive;
	
	public TutorialTarget(){
		isActive = true;
	}
	
	public virtual void Start () {
		tutorialController = FindObjectOfType(typeof(TutorialController)) as TutorialController;
	}

	public virtual void OnTriggerEnter (Collider other) {
		if(other.gameObject.tag == "Player" && isActive){
			isActive = false;
			tutorialController.StartCoroutine(tutorialController.NextTutorial());
		}
	}
	public virtual void Main() {
	}
}

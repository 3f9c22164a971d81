using UnityEngine;
using System.Collections;

/// <summary>
/// The alert box over the screens. Its buttons, tagged alertBtn, are children of this object, and
/// TouchMgr sends buttonClicked here with the name of the button pressed.
/// </summary>
[System.Serializable]
public class AlertController : MonoBehaviour {

	// background and message; hidden until Setup
	public GameObject alertBox;
	public TextMesh alertTxt;

	// buttons
	public GameObject okBtn;
	public GameObject storeBtn;
	public GameObject endBtn;
	public GameObject rateBtn;
	public GameObject laterBtn;

	private string alertType = "null";
	private GAMESTATE gameState;
	private StoreController storeController;
	private ScreenManager screenManager;

	// Hidden on waking, before any Start, so an alert raised from another object's Start stays up.
	public void Awake () {
		// Only the box and buttons are hidden, so this object can still be found and reached.
		hideAlert();
	}

	public void Start () {
		gameState = FindObjectOfType(typeof(GAMESTATE)) as GAMESTATE;
		storeController = FindObjectOfType(typeof(StoreController)) as StoreController;
		screenManager = FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
	}

	public void Setup (string type) {
		switch (type) {
			case "Lives":
				showAlert(type, "You are out of lives!", storeBtn, endBtn);
			break;
			case "Continues":
				showAlert(type, "You are out of continues!", storeBtn, endBtn);
			break;
			case "Coins":
				showAlert(type, "You need more coins\nfor that item.", storeBtn, okBtn);
			break;
			case "CantBuy":
				showAlert(type, "You can't buy\nthat item right now.", okBtn, null);
			break;
			case "PurchaseError":
				showAlert(type, "Sorry there was a problem\npurchasing that item.", okBtn, null);
			break;
			case "AskForRating":
				showAlert(type, "Enjoying the game?\nPlease rate it!", rateBtn, laterBtn);
			break;
		}
	}

	public void CustomError (string message) {
		showAlert("CustomError", message, okBtn, null);
	}

	/// <summary>
	/// The alert hides first; ok and later only close it.
	/// </summary>
	public void buttonClicked (string buttonName) {
		string type = alertType;
		hideAlert();

		if (storeBtn && buttonName == storeBtn.name) {
			// Coins is raised inside the open store, so only its tab changes. Lives and Continues
			// open the store, whose close returns to their screen.
			if (type == "Coins")
				storeController.StartCoroutine(storeController.setState("Coins"));
			else
				storeController.loadStoreWithScreenAndCloseScreen(type, type);
		}
		else if (endBtn && buttonName == endBtn.name) {
			// Out of lives leads to the game over screen; out of continues ends the game.
			if (type == "Lives") {
				screenManager.DeactivateScreen(screenManager.livesScreenObj);
				screenManager.StartCoroutine(screenManager.GameOverScreenOn());
			}
			else
				screenManager.StartCoroutine(screenManager.GameOverScreenEnd());
		}
		else if (rateBtn && buttonName == rateBtn.name) {
			GAMESTATE.HASRATED = true;
			gameState.savePlayerPrefs();
			Application.OpenURL("http://www.studio.example/FrogOnIce");
		}
	}

	void showAlert (string type, string message, GameObject button1, GameObject button2) {
		hideAlert();
		alertType = type;
		alertBox.SetActiveRecursively(true);
		alertTxt.text = message;
		if (button1) button1.SetActiveRecursively(true);
		if (button2) button2.SetActiveRecursively(true);
	}

	void hideAlert () {
		alertType = "null";
		if (alertBox) alertBox.SetActiveRecursively(false);
		GameObject[] buttons = { okBtn, storeBtn, endBtn, rateBtn, laterBtn };
		foreach (GameObject button in buttons)
			if (button) button.SetActiveRecursively(false);
	}
}

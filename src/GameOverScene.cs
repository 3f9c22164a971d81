/*
 * Shows the game-over scene for five seconds, then loads the title screen; the timer starts in
 * Awake.
 */
using UnityEngine;
using System.Collections;

public class GameOverScene : MonoBehaviour {

	public GameOverScene () {
	}
	
	public void Awake () {
		StartCoroutine (restartGame());
	}
	
	public IEnumerator restartGame () {
		yield return new WaitForSeconds(5);
		Application.LoadLevel("TitleScreen");
	}
}

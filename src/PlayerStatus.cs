/*
 * Tracks the player's health, coins, lives, score and achievement counts, and passes each change
 * to the HUD controllers that Start finds by object name or type. Start then loads coins, score
 * and lives from GAMESTATE, so the stored lives replace the value just read from the lives GUI.
 */
using UnityEngine;
using System.Collections;

public class PlayerStatus : MonoBehaviour {
	public int[] playerAchievements;
	private PlayerController playerController;
	private HealthGUIController healthController;
	private LivesGUIController livesController;
	private CoinsGUIController coinsController;
	private ScoreGUIController scoreController;
	private bool isAttackable = true;
	public float health = 100; 
	public float coins;
	public float lives;
	public float score;
	public float maxHealth = 100;
	public float minHealth = 0;
	public AudioClip hitSound;
	public CameraManager cameraManager;
	

	
	void Start () {
		// Every element is cleared.
		for(int index = 0; index < playerAchievements.Length; index++) {
			playerAchievements[index] = 0;
		}
		playerController = GetComponent(typeof(PlayerController)) as PlayerController;
		
		//get gui's
		GameObject healthGUI = GameObject.Find("HealthGUI");
		if(healthGUI)
			healthController = healthGUI.GetComponent(typeof(HealthGUIController)) as HealthGUIController;
		GameObject lifesGUI = GameObject.Find("LivesGUI");
		if(lifesGUI) {
			livesController = lifesGUI.GetComponent(typeof(LivesGUIController)) as LivesGUIController;
			lives = livesController.lives;
		}
		GameObject coinsGUI = GameObject.Find("CoinsGUI");
		if(coinsGUI)
			coinsController = coinsGUI.GetComponent(typeof(CoinsGUIController)) as CoinsGUIController;
		scoreController = FindObjectOfType(typeof(ScoreGUIController)) as ScoreGUIController;
		
		//set vars to previous level
		coins = GAMESTATE.COINS;
		score = GAMESTATE.SCORE;
		lives =  GAMESTATE.LIVES;
	}
	
	public void GetItem(AchievementItem item, int amount) {
		playerAchievements[(int)item] += amount;
	}

	public int GetItemCount(AchievementItem item) {
		return playerAchievements[(int)item];
	}
	
	void Main () {
		
	}
	
	/// <summary>
	/// Runs as a coroutine. isAttackable is false for the 0.5 second wait, so any hit in that
	/// window is ignored. Damage is floored before use, so 23.7 becomes a change of -23.
	/// </summary>
	public IEnumerator ApplyDamage(float damage) {
		// ignore if dead or not attackable
		if (playerController.isDead || !isAttackable || !playerController.isControllable)
			yield break;
		
		isAttackable = false;
		if(hitSound) {
			audio.clip = hitSound;
			audio.Play();
		}
		updateHealth(-Mathf.Floor(damage));
		
		//hurt sound && flash for 0.5 secs
		audio.clip = hitSound;
		audio.Play();
		playerController.StartCoroutine_Auto(playerController.flash());
		yield return new WaitForSeconds(0.5f);
		isAttackable = true;
	}
	
	/// <summary>
	/// Health is held between minHealth and maxHealth. For example, 90 plus 20 gives 110, which is
	/// set to maxHealth, and the GUI gets the fixed value 100. Reaching minHealth calls dieOnIce
	/// and sets the GUI to 0. Only values in between pass the raw change to the GUI.
	/// </summary>
	public void updateHealth(float amount) {
		health += amount;
		if(health >= maxHealth) {
			health = maxHealth;
			healthController.setHealth(100);
		} else if(health <= minHealth) {
			health = minHealth;
			playerController.dieOnIce();
			healthController.setHealth(0);
		} else {
			healthController.updateHealth(amount);
		}
	}
	
	/// <summary>
	/// Every call also adds 10 score, whatever the amount.
	/// </summary>
	public void updateCoin(float amount) {
		coins += amount;
		coinsController.updateCoins(amount);
		updateScore(10);
	}
	
	/// <summary>
	/// Lives stop at zero; the lives GUI still receives the amount as it was passed.
	/// </summary>
	public void updateLives(float amount) {
		lives += amount;
		if(lives <= 0)
			lives = 0;
		livesController.updateLives(amount);
	}
	
	// Keeps this score as the level's result, e.g. before the wizard level is won.
	public void recordSceneScore() {
		GAMESTATE.SCORE = score;
	}
	
	/// <summary>
	/// scoreController is found by type and can be null; the score still changes when it is.
	/// </summary>
	public void updateScore(float amount) {
		score += amount;
		if(scoreController)
			scoreController.updateScore(amount);
	}
	
	public void resetStats() {
		coinsController.resetCoins();
		healthController.resetHealth();
		livesController.resetLives();
	}
	
	/// <summary>
	/// Both methods look up the object named plopSkin on every call and switch its
	/// SkinnedMeshRenderer off or on.
	/// </summary>
	public void HideCharacter() {
	 	SkinnedMeshRenderer render = GameObject.Find("plopSkin").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
	 	render.enabled = false;
	 }
	 
	 public void ShowCharacter() {
	 	SkinnedMeshRenderer render = GameObject.Find("plopSkin").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
	 	render.enabled = true;
	 }
}

/*
 * Player health thermometer that finds its bar and text under its own transform. Every value it
 * shows is also written to GAMESTATE.HEALTH, which lets resetHealth restore the last stored value.
 * Start sets health to 100, which overwrites whatever was stored before.
 */
using UnityEngine;

public class HealthGUIController : MonoBehaviour {
	float cutoff;
	private PlayerInventory playerInvo;
	private System.Object playerControllerScript;
	private System.Object playerStatusScript;
	
	private float health;
	private	Transform thermometerColor;
	private TextMesh healthTxt;
	
	private GAMESTATE gameState;
	
	
	public HealthGUIController() {
	cutoff = 1.0f;
	health = 100.0f;
			
	}
	
	public void Start() {
		GameObject gameStateObject = GameObject.Find ("__GAMESTATE");
		gameState = gameStateObject.GetComponent ("GAMESTATE") as GAMESTATE;
		playerInvo = (PlayerInventory)FindObjectOfType(typeof(PlayerInventory));
		playerControllerScript = GameObject.FindWithTag ("Player").GetComponent(typeof(PlayerController));
		playerStatusScript = GameObject.FindWithTag ("Player").GetComponent(typeof(PlayerStatus));
		
		thermometerColor = transform.Find("thermometer-color");
		healthTxt = (TextMesh)transform.Find("Health txt").GetComponent(typeof(TextMesh));		
		setHealth ( 100.0f );
		
	}

	public void updateHealth(float amount) {
		health += amount;
		if ( health > 100.0f )
			health = 100.0f;
		if ( health < 0.0f )
			health = 0.0f;
		setHealth ( health );
	}
	
	public void setHealth(float amount) {
		health = amount;
		// Same mapping as the boss bar: 75 health gives 0.26, and 0 gives 1.01, which hides the
		// bar.
		cutoff = 1.01f - health / 100;
		thermometerColor.renderer.material.SetFloat("_Cutoff", cutoff );
		if ( healthTxt.text != health.ToString() )
			healthTxt.text = health.ToString();

		// Each setHealth, including the one in Start, updates this shared static value.
		GAMESTATE.HEALTH = health;
	}
	public void resetHealth() {
		// The stored value is applied as is, with no clamping.
		health = GAMESTATE.HEALTH;
		setHealth ( health );
		
	}
}

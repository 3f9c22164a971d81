/*
 * Drives a boss health thermometer. Health is mapped to the material's alpha cutoff, so more
 * health reveals more of the bar, and the number is also shown as text. updateHealth clamps to
 * 0–100, and the bar drops in or out by animation.
 */
using UnityEngine;

public class HealthBossGUIController : MonoBehaviour {

	float cutoff;
	private float health;
	
	public	GameObject thermometerColor;

	private TextMesh healthTxt;
	
	public HealthBossGUIController() {
	
		cutoff 		= 1.0f;
		health 		= 100.0f;
	
			
	}
	
	public void Awake() {
		
		thermometerColor = GameObject.Find ("thermometer-color");
		healthTxt = (TextMesh)transform.Find("Health txt").GetComponent(typeof(TextMesh));		
		setHealth ( 100.0f );
		
		// setHealth(100) has just set the cutoff to 0.01; this overrides it to 0.95, so the bar
		// looks almost empty until the next setHealth.
		cutoff = 0.95f;
		thermometerColor.renderer.material.SetFloat("_Cutoff", cutoff );
		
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
		// For example, 100 health gives 0.01, 50 gives 0.51, and 0 gives 1.01, which is above 1 so
		// every pixel is cut; setHealth itself does not clamp.
		cutoff = 1.01f - health / 100;
		thermometerColor.renderer.material.SetFloat("_Cutoff", cutoff );
		if ( healthTxt.text != health.ToString() )
			healthTxt.text = health.ToString();
	}
	
	public void animateIn () {
		animation.Play("health-drop-down");
	}
	
	// Plays the drop-down backwards from its end, taking the bar away again.
	public void animateOut () {
		animation["health-drop-down"].speed = -1;
		animation["health-drop-down"].time = animation["health-drop-down"].length;
		animation.Play("health-drop-down");
	}
		
}

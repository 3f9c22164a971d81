/*
 * Tracks this enemy's health. The first time damage takes health to zero or below, it marks the
 * enemy dead and starts Die on the SnowBallAIController.
 */
using UnityEngine;

[System.Serializable]
public class SnowBall_Status : MonoBehaviour {
	
	public float health = 2;
	public float energy = 10;
	bool dead = false;
	SnowBallAIController snowBallController;
	
	public AudioClip deathSound;
	
	public int numHeldItemsMin = 1;
	public int numHeldItemsMax = 3;
	
	public GameObject pickup1;
	public GameObject pickup2;
	
	public virtual void Awake (){
		snowBallController = this.GetComponent("SnowBallAIController") as SnowBallAIController; 
	}
	
	
	
	public virtual void ApplyDamage (float damage){
		
		if (health>0) {
			// For example, health 2 taking 3 damage drops to -1 and is clamped to 0, so later hits
			// fail the check above.
			health -= damage;
			if (!dead && health <= 0){
				health = 0;
				dead = true;
				snowBallController.StartCoroutine_Auto(snowBallController.Die());
			}
		}
	}
	
	public virtual void Die (){
		
		Destroy(gameObject.GetComponent(typeof(SnowBallAIController)));
		Destroy(gameObject);
	}
	
	public virtual bool IsDead (){
		return dead;
	}
}

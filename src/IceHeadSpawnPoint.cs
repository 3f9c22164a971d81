/*
 * Keeps at most one ice-head near this point. Every 0.3 seconds it measures the distance to the
 * player. It spawns an enemy when the player is within spawnRange and none exists, and destroys
 * the enemy once the player is out of range.
 */
using UnityEngine;

public class IceHeadSpawnPoint : MonoBehaviour {
	
	public  float				spawnRange = 10.0f;
	public  GameObject 			enemy;
	public  bool   	   			marching;
	
	private Transform 			target;
	private GameObject 			currentEnemy;
	private	bool				outsideRange = true;
	private	Vector3		 		distanceToPlayer;
	
	private	int					enemyCount;
	

	public void OnDrawGizmos () {
      Gizmos.DrawIcon (transform.position, "ice-head.jpg");
  	}

	public void Start() {
		//find player
		target = GameObject.FindWithTag("Player").transform;
		
		InvokeRepeating ( "checkDistance", 0.3f, 0.3f);
	}
	
	public void checkDistance () {
		//check distance between spawn point and player is 10 meters
		//also don't execute if there currently another enemy
		
		if ( !currentEnemy )
			distanceToPlayer = transform.position - target.position;
		else
			distanceToPlayer = currentEnemy.transform.position - target.position; 

		// Distance is taken from the live enemy if there is one, so a chasing enemy persists;
		// otherwise it is taken from the spawn point. With a range of 10, an enemy 12 units from
		// the player is destroyed.
		if ( distanceToPlayer.magnitude < spawnRange ) {
			
			if ( !currentEnemy && enemyCount == 0 ) {
				Vector3 pos = transform.position;
				currentEnemy = Instantiate (enemy, pos, transform.rotation) as GameObject;
				IceHead_AIController controllerScript = currentEnemy.GetComponent("IceHead_AIController") as IceHead_AIController;
				if (marching)
					controllerScript.marching = true;
				
				// Once set, this blocks another spawn while the player stays in range, even if the
				// enemy is destroyed elsewhere; only leaving range resets it to 0.
				enemyCount = 1;
		}

		outsideRange = false;
			
		} else {
			
			if ( currentEnemy )
				Destroy (currentEnemy);
	
			enemyCount = 0;
		}
		
		outsideRange = true;
		
	}
}

/*
 * Spawns the enemy prefab at this point's position and rotation, turning the particle emitter on
 * as a visual cue; the editor shows an icon at the spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SnowBallMinionSpawnPoint : MonoBehaviour
{
	public GameObject enemy;
	public ParticleEmitter minionEmitter;
	private int enemyCount = 0;
	
	

	public virtual void OnDrawGizmos ()
	{
		//Draws a Gizmo called SpawnPoint so the spawn points are easier to identify in editor
		Gizmos.DrawIcon (transform.position, "snowBall-face");
	}


	public virtual IEnumerator spawnMinion()
	{
		GameObject currentEnemy = Instantiate (enemy, transform.position, transform.rotation) as GameObject;
		SnowBallAIController controllerScript = currentEnemy.transform.GetComponent ("SnowBallAIController") as SnowBallAIController;
			// Emission lasts a single frame: it is switched off after the next yield.
			minionEmitter.emit = true;
			yield return null;
			minionEmitter.emit = false;
	}

	public virtual void Main ()
	{
	}
}

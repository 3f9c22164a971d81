/*
 * Spawns a copy of enemy at this point's position and rotation, and turns the particle emitter on
 * for a single frame as the copy appears.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class YetiMinionSpawnPoint : MonoBehaviour{
	
	public GameObject enemy;
	public ParticleEmitter miniYetiEmitter;
	int enemyCount = 0;
	
	
	public virtual void  OnDrawGizmos (){
		Gizmos.DrawIcon (transform.position, "miniyeti");
	}
	
	
	public virtual IEnumerator  spawnMinion (){
		var currentEnemy = Instantiate(enemy, transform.position, transform.rotation) as GameObject;
		miniYetiEmitter.emit = true;
		yield return null;
		miniYetiEmitter.emit = false;
	}
}

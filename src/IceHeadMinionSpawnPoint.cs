/*
 * Each run of the spawnMinion coroutine creates one ice-head enemy at this point, marching if the
 * flag is set. It also turns on the particle emitter for a single frame as a spawn effect, so
 * callers must start it as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class IceHeadMinionSpawnPoint : MonoBehaviour {
	
	public  GameObject 			enemy;
	public  bool   	   			marching;
	public	ParticleEmitter		minionEmitter;
	
	private	int					enemyCount;
	
	
	public void OnDrawGizmos () {
      Gizmos.DrawIcon (transform.position, "ice-head.jpg");
  	}
	
	public IEnumerator spawnMinion () {
		GameObject currentEnemy = Instantiate (enemy, transform.position, transform.rotation) as GameObject;
		IceHead_AIController controllerScript = currentEnemy.transform.GetComponent("IceHead_AIController") as IceHead_AIController;
		if (marching)
			controllerScript.marching = true;
		
		minionEmitter.emit 				= true;
		// The single yield keeps the emitter on for exactly one frame.
		yield return null;
		minionEmitter.emit 				= false;
	}

}

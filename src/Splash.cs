/*
 * Destroys its own game object one second after Start launches the waiting coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Splash : MonoBehaviour
{
	public virtual void Start() {
	    StartCoroutine_Auto (waitAndKill());
	}
	
	public virtual IEnumerator waitAndKill() {
		yield return new WaitForSeconds(1);
		
		Destroy(gameObject);
	}
}

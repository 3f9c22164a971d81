/*
 * From Start, an endless loop runs launchRock every launchDelaySecs, 3 unless changed. Each run
 * moves the rock's target to the target's current position, then calls drop on the rock.
 */
using UnityEngine;
using System.Collections;

public class RockLauncher : MonoBehaviour {
	public GameObject target;
	public float launchDelaySecs;
	public RollingRock rock;

	public RockLauncher() {
		launchDelaySecs = 3;
	}
	
	void Start () {
		StartCoroutine(launchLoop());
	}
	
	public IEnumerator launchLoop () {
		while (true) {
			StartCoroutine(launchRock());
			yield return new WaitForSeconds(launchDelaySecs);
		}
	}
	
	public IEnumerator launchRock () {
		Vector3 nearPlayerPosition = target.transform.position;
		rock.target.position = nearPlayerPosition;
		rock.drop();
		yield return new WaitForSeconds(Random.Range(0f, .5f));
	}
	
	void Main () {
		
	}
}

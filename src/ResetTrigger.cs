/*
 * Component whose Update and Main methods have empty bodies.
 */
using UnityEngine;

public class ResetTrigger : MonoBehaviour {
	
	void Update () {
	}

	void Main () {
		
	}
}

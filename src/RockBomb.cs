/*
 * Component whose constructor, drop and Main methods have empty bodies.
 */
using UnityEngine;

public class RockBomb : MonoBehaviour {
	
	public RockBomb() {
	}
	
	public void drop () {
		
	}
	
	void Main () {
		
	}
}

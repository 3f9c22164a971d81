/*
 * Moves and reconfigures a narwhal when the player enters this trigger, choosing the action by
 * triggerNum; numbers with no case, including the default 0, do nothing. Each case sets flags on
 * the NarwhalController and may teleport the narwhal to location.
 */
using UnityEngine;

[System.Serializable]
public class TriggerNarwhal : MonoBehaviour{
	
	public GameObject target;
	public GameObject narwhal;
	public GameObject narwhalChild;
	public NarwhalController narwhalController;
	public Transform location;
	bool trigger1Done = false;
	bool trigger2Done = false;
	bool trigger3Done = false;
	public int triggerNum = 0;
	
	
	public virtual void  triggerEvent (){
		switch(triggerNum){
		case(1):{
			// Only cases 1 and 3 are guarded by a done flag, so they act on the first entry alone;
			// the other cases repeat on every entry.
			if(!trigger1Done)
			{
				trigger1Done = true;
				narwhal.transform.position = location.position;
				narwhalController.StartCoroutine(narwhalController.dive());
				narwhalController.followPlayerX = true;
			}
			break;
		}
		// Case 101 only clears followPlayerX and leaves the narwhal where it is.
		case(101):{
			narwhalController.followPlayerX = false;
			break;
		}
		case(2):{
			narwhalController.StartCoroutine(narwhalController.dive());
			narwhal.transform.position = location.position;
			narwhalController.facePlayer = true;
			narwhalController.followPlayerX = false;
			break;
		}
		case(3):{
			if(!trigger3Done)
			{
				trigger3Done = true;
				narwhal.transform.position = location.position;
				narwhalController.continousAttack = false;
				narwhalController.taunt();
				narwhalController.facePlayer = true;
				narwhalController.followPlayerX = false;
				
			}
			break;
		}
		case(4):{
			narwhalController.continousAttack = false;
			narwhalController.followPlayerX = false;
			narwhalController.facePlayer = false;
			narwhal.transform.position = location.position;
			narwhalController.StartCoroutine(narwhalController.dive());
			break;
		}
		case(5):{
			narwhal.transform.position = location.position;
			break;
		}
		// Case 6 is the only case that turns continuous attack on and starts an attack.
		case(6):{
			narwhal.transform.position = location.position;
			narwhalController.facePlayer = true;
			narwhalController.followPlayerX = true;
			narwhalController.followPlayerZ = false;
			narwhalController.continousAttack = true;
			narwhalController.attack();
			break;
		}
	}
		
	}
	
	public virtual void  OnTriggerEnter ( Collider other   ){
		if(other.gameObject.tag == "Player")
		{
			triggerEvent();
		}
	}
	
	
}

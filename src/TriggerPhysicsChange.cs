using UnityEngine;

[System.Serializable]
public class TriggerPhysicsChange : MonoBehaviour{
	
	public PlayerController playerController;
	public Rigidbody playerBody;
	
	
	public virtual void  OnDrawGizmos (){
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube (transform.position, new Vector3(20,20,1));
	}
	
	
	/// <summary>
	/// Every entry of the player doubles jump power and speed again, so two entries give four times
	/// the values, while drag and mass are simply set. Other objects entering change nothing.
	/// </summary>
	public virtual void  OnTriggerEnter (Collider other){
		if(other.gameObject.tag != "Player")
			return;
		playerController = GameObject.FindWithTag("Player").GetComponent(typeof(PlayerController)) as PlayerController;
		playerController.jumpPower *= 2;
		playerController.speed *= 2;
		// Drag 0 stops velocity from decaying.
		playerBody = GameObject.FindWithTag("Player").rigidbody;
		playerBody.drag = 0;
		playerBody.mass = 8;
	}
}

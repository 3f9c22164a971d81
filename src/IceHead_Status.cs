/*
 * Keeps hit points for an ice-head enemy and, once they reach zero, starts the Die coroutine on
 * the sibling IceHead_AIController found in Awake.
 */
using UnityEngine;

[System.Serializable]
public class IceHead_Status : MonoBehaviour
{
	public	float	health			= 2;
	public	float	energy			= 10;
	private	bool	dead			= false;
	public	Texture2D	charImage;

	private	IceHead_AIController iceHeadController;

	public void Awake ()
	{ 
		iceHeadController = GetComponent("IceHead_AIController") as IceHead_AIController;
	}

	public void applyDamage(float damage)
	{
		ApplyDamage(damage);
	}

	public void ApplyDamage (float damage)
	{ 
		// No negative hit points because that just looks weird
		if(health <= 0) return;

		health -= damage;		
		animation.Play("mouthOpen");
		
		// The dead flag lets Die start only once; for example, health 2 and damage 3 gives -1,
		// which is set to 0 before Die starts.
		if(!dead && health <= 0)
		{
			health = 0;
			dead = true;
			iceHeadController.StartCoroutine(iceHeadController.Die());
		}
	}

	public bool IsDead ()
	{
		return dead;
	}
	
	public Texture2D GetCharImage ()
	{
		return charImage;
	}
}

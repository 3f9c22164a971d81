using UnityEngine;

[System.Serializable]
public class CollisionManager : MonoBehaviour
{
	
	/// <summary>
	/// Only objects that exist, are active and have an enabled collider at Start are paired.
	/// Objects spawned later still collide.
	/// </summary>
	public virtual void Start()
	{
		startIgnoreCollisions();
		
	}
	
	public virtual void startIgnoreCollisions()
	{
		ignoreCollision( "ground", "floor" );
		ignoreCollision( "ground", "ground" );
		ignoreCollision( "floor", "obstacal" );
		ignoreCollision( "water", "floor" );
		ignoreCollision( "water", "obstacal" );
		ignoreCollision( "enemyCollisionWall", "destructableRock" );
		ignoreCollision( "Player", "enemyCollisionWall" );
	}
	
	public virtual void ignoreCollision( string tagA, string tagB )
	{
		var gArray1 = GameObject.FindGameObjectsWithTag(tagA);
		var gArray2 = GameObject.FindGameObjectsWithTag(tagB);
		// Nothing is done if either tag has no objects.
		if (gArray1.Length == 0 || gArray2.Length == 0) return;
		foreach( GameObject g in gArray1 )
		{
			if( g && g.active && g.collider && g.collider.enabled )
			{
				foreach( GameObject r in gArray2 )
				{
					// Skips self-pairs, which occur when both tags are the same, as with
					// ground/ground.
					if(r == g) continue;
					if( r && r.active && r.collider && r.collider.enabled )
						Physics.IgnoreCollision( g.collider, r.collider );
				}
			}
		}
	}
}

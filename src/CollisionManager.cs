/*
 * At start, tells physics to ignore contacts between every active, collider-enabled pair of
 * objects that carry two given tags. A fixed list of tag pairs is used. Objects created or enabled
 * later are not covered.
 */
using UnityEngine;

[System.Serializable]
public class CollisionManager : MonoBehaviour
{
	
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
		var objectsA = GameObject.FindGameObjectsWithTag(tagA);
		var objectsB = GameObject.FindGameObjectsWithTag(tagB);
		if (objectsA.Length == 0 || objectsB.Length == 0) return;
		foreach( GameObject objectA in objectsA )
		{
			// Only objects active with an enabled collider at this moment are paired.
			if( objectA && objectA.active && objectA.collider && objectA.collider.enabled )
			{
				foreach( GameObject objectB in objectsB )
				{
					// Needed when both tags match, as with ground and ground, so an object is not
					// paired with itself.
					if(objectB == objectA) continue;
					if( objectB && objectB.active && objectB.collider && objectB.collider.enabled )
						Physics.IgnoreCollision( objectA.collider, objectB.collider );
				}
			}
		}
	}
}

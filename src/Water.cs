/*
 * Scrolls three texture offsets on this object's material by a fixed amount each frame, wrapping
 * back to 0 once the offset passes 1.
 */
using UnityEngine;

[System.Serializable]
public class Water : MonoBehaviour{
	
	public float moveAmount = 0.0001f;
	public float moveOffest;
	
	
	public virtual void  Update (){
		moveWater();
	}
	
	
	public virtual void  moveWater (){
		moveOffest += moveAmount;
		if(moveOffest > 1)
		{
			moveOffest = 0;
		}
		Vector2 scrollEffect = new Vector2 (moveOffest,moveOffest);
		// _Texture2 scrolls the opposite way, at twice the vertical rate.
		Vector2 secondEffect = new Vector2 (moveOffest,moveOffest * 2);
		renderer.material.SetTextureOffset ("_LightMap", scrollEffect);
		renderer.material.SetTextureOffset ("_MainTex", scrollEffect);
		renderer.material.SetTextureOffset ("_Texture2", -secondEffect);
	}
}

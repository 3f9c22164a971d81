/*
 * Shows the lives count from the static GAMESTATE.LIVES on a child text mesh and writes every
 * change back to that static field.
 */
using UnityEngine;

[System.Serializable]
public class LivesGUIController : MonoBehaviour
{
	private	TextMesh	livesTxt;
	private	GAMESTATE	gameState;
	public	float	lives;
	
 
	public void Awake()
	{	
		livesTxt = transform.Find("Lives txt").GetComponent(typeof(TextMesh)) as TextMesh;
		
		GameObject	gameStateObj = GameObject.Find("__GAMESTATE");
		gameState = gameStateObj.GetComponent("GAMESTATE") as GAMESTATE;
		
		lives = GAMESTATE.LIVES;
		// An amount of zero only refreshes the text with the loaded count.
		updateLives(0);
	}
 
	public void updateLives(float amount)
	{
		lives += amount;
		livesTxt.text = lives.ToString();
		GAMESTATE.LIVES = lives;
	}
	
	public void resetLives()
	{
		lives = GAMESTATE.LIVES;
		livesTxt.text = lives.ToString();
	}
}

/*
 * Shows the coin count on the child TextMesh named "Coins txt". It reads the count from the static
 * GAMESTATE.COINS and writes changes back to it.
 */
using UnityEngine;

[System.Serializable]
public class CoinsGUIController : MonoBehaviour
{
	private GAMESTATE gameState;      
	private TextMesh CoinsTxt;   
	private float coins;
	
	
	public virtual void Start()
	{      
		GameObject NA_PersistObj = GameObject.Find("__GAMESTATE");

		gameState = FindObjectOfType(typeof(GAMESTATE)) as GAMESTATE;
		
		CoinsTxt = transform.Find("Coins txt").GetComponent(typeof(TextMesh)) as TextMesh;
		
		coins = GAMESTATE.COINS;
	
		resetCoins();
	}
	
	public virtual void updateCoins( float amount )//handles updating coins in gui and gamestate
	{	      
		// A negative amount subtracts. For example, 12 plus 3 shows 15 and stores 15 in GAMESTATE.
		coins = coins + amount;
		CoinsTxt.text = coins.ToString();
		GAMESTATE.COINS = coins;
	}
	
	public virtual void resetCoins()
	{	      
		coins = GAMESTATE.COINS;
		CoinsTxt.text = coins.ToString();
	}
}

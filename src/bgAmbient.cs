/*
 * Holds a game state field and two ambient clips, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class bgAmbient : MonoBehaviour{
	
	GAMESTATE gameState;
	public AudioClip caveSound;
	public AudioClip windSound;
}

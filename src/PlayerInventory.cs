/*
 * Keeps nine item counts, indexed by the InventoryItem value cast to int. Start replaces the array
 * with a new all-zero one, so SetItem, AddItem and GetItemCount only work after Start and for
 * values below nine.
 */
using UnityEngine;

public class PlayerInventory : MonoBehaviour {
	public int[] playerInventory;
	public PlayerStatus playerStatus;

	
	public void Start () {
		playerInventory = new int[9];
		foreach(int index in playerInventory) {
			playerInventory[index] = 0;
		}
		
	}
	
	public void SetItem(InventoryItem item, int amount) {
		playerInventory[(int)item] = amount;
	}
	
	public void AddItem(InventoryItem item, int amount) {
		playerInventory[(int)item] += amount;
	}
	 
	 public int GetItemCount(InventoryItem item) {
	 	return playerInventory[(int)item];
	 }
	
	void Awake () {
		playerStatus = GetComponent(typeof(PlayerStatus)) as PlayerStatus;
	}
}

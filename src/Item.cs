/*
 * Serializable record of an item's name, status number and small sprite.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
	public string itemName;
	public int itemStatus;
	public Sprite itemImageSmall;
}

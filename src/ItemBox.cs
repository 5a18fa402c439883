/*
 * Holds the item name a bar box shows and whether it is selected.
 */
using UnityEngine;

public class ItemBox : MonoBehaviour
{
	public string itemName;
	public bool isSelected;
}

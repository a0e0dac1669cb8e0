/*
 * Marks a held object with the item type it represents.
 */
using UnityEngine;

public class GuestItemInHand : MonoBehaviour {
	public ItemDescription.ItemType itemType;
}

/*
 * Inspector entry pairing an item type with the object to hide.
 */
using UnityEngine;

[System.Serializable]
public class ItemsToHide
{
    public ItemController.ItemType TypeOfItem;
    public GameObject itemToHide;
}

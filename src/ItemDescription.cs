/*
 * Inspector-editable entry tying an item kind to its scene object and a visibility flag.
 */
using UnityEngine;

[System.Serializable]
public class ItemDescription
{
    public enum ItemType
    {
        Bagage,
        Knife,
        Fork,
        Cup
    }

    public ItemType Item;
    public GameObject GameObj;
    public bool Visible;
}

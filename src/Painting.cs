/*
 * A struct pairing a sprite with a counter; assignment copies both.
 */
using UnityEngine;

[System.Serializable]
public struct Painting
{
    public Sprite Sprite;
    public int Counter;
}

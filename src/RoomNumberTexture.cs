/*
 * Inspector entry mapping a room number to the texture shown for it.
 */
using UnityEngine;

[System.Serializable]
public class RoomNumberTexture
{
    public int Number;
    public Texture Txtr;
}

/*
 * Pairs a boost type with the sprite shown for it.
 */
using UnityEngine;

[System.Serializable]
public class BoostSprite
{
    public BoostButton.BoostType TypeOfBoost;
    public Sprite Sprt;
}

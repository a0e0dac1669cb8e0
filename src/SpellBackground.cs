/*
 * Inspector entry pairing a spell level with its background sprite.
 */
using UnityEngine;

[System.Serializable]
public class SpellBackground
{
    public int levelOfSpell;
    public Sprite background;
}

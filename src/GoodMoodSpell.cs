/*
 * A spell that, on a click or the 2 key (top row or keypad), raises the static onSpellUse event
 * for its subscribers. It then plays its sound, disables its button, and starts and saves its
 * cooldown. Unlike a spell whose effect runs later, UseSpell is the activation itself. It refuses
 * to run while the tutorial is active, while already used, or while its button is not
 * interactable. The cooldown is chosen per level, and the NoCooldown setting can override it.
 */
using Assets.Scripts.Spells;
using UnityEngine;
using UnityEngine.UI;

public class GoodMoodSpell : Spell
{
    public override SpellController.SpellType SpellId
    {
        get
        {
            return SpellController.SpellType.GoodMood;
        }
    }

    public override string SpellTitle
    {
        get
        {
            return "Humor";
        }
    }

    public override string SpellDescription
    {
        get
        {
            return "Podnosi wszystkim gościom o jeden poziom zadowolenia w górę.";
        }
    }

    public override int SpellPrice
    {
        get
        {
            return price;
        }
    }

    public override void UseSpell()
    {
        Debug.Log(">>> SPELL " + SpellId + " czy uzyty? " + used);
        // All three guards must pass, so key presses during the cooldown or the tutorial are
        // ignored.
        if (!used && !TutorialPlayController.IsActive && gameObject.GetComponent<Button>().interactable)
        {
            CheckAchievement("UseGoodMoodSpellXTimes");
            // A static event with no subscribers is null, so it is checked before it is raised.
            if (onSpellUse != null)
            {
                onSpellUse();
            }
            PlayMagicSound();
            used = true;
            gameObject.GetComponent<Button>().interactable = false;
            cooldownController.StartCooldown(this);
            SpellController.Instance.SaveCooldownOfSpell(this);
        }
    }

    protected override void Start()
    {
        base.Start();
        GetComponent<Button>().onClick.AddListener(() => { UseSpell(); });
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
        {
            UseSpell();
        }
    }

    /// <summary>
    /// Levels 1, 2 and 3 give 120, 60 and 30; other levels leave the cooldown unchanged. NoCooldown
    /// is checked last, so its 5 seconds overrides the level value.
    /// </summary>
    protected override void SetCooldown()
    {
        if (GetLevel == 1)
            ChangeCooldown(120);
        if (GetLevel == 2)
            ChangeCooldown(60);
        if (GetLevel == 3)
            ChangeCooldown(30);
        if (UserSettings.Instance.NoCooldown)
            ChangeCooldownInSeconds(5);
    }

    /// <summary>
    /// Returns the cooldown one level up: level 0 gives 120 and level 2 gives 30; level 3 and any
    /// other level give 0.
    /// </summary>
    public override int GetNextLevelCooldown()
    {
        if (GetLevel == 0)
            return 120;
        if (GetLevel == 1)
            return 60;
        if (GetLevel == 2)
            return 30;
        if (GetLevel == 3)
            return 0;
        return 0;
    }

    /// <summary>
    /// Level 0 reports 120, the same as level 1.
    /// </summary>
    public override int GetCurrentLevelCooldown()
    {
        if (GetLevel == 0)
            return 120;
        if (GetLevel == 1)
            return 120;
        if (GetLevel == 2)
            return 60;
        if (GetLevel == 3)
            return 30;
        return 0;
    }

    public delegate void SpellUse();

    /// <summary>
    /// Static, so its subscribers hear a use from any GoodMoodSpell instance.
    /// </summary>
    public static event SpellUse onSpellUse;
}

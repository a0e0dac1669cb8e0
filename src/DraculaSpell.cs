/*
 * A spell button that, on a click or the 4 key (top row or keypad), plays its sound and activates
 * the shared bat object from ReferenceController. It then marks itself used, starts and saves its
 * cooldown, and records an achievement step. The scare itself is in UseSpell, which acts only
 * while the spell is marked used and no tutorial runs, and asks the guest queue to scare unwanted
 * guests. The cooldown length depends on the spell's level.
 */
using Assets.Scripts.Spells;
using UnityEngine;
using UnityEngine.UI;

public class DraculaSpell : Spell
{
    public override SpellController.SpellType SpellId
    {
        get
        {
            return SpellController.SpellType.Dracula;
        }
    }

    public override string SpellTitle
    {
        get
        {
            return "Przywołanie Draculi";
        }
    }

    public override string SpellDescription
    {
        get
        {
            return "Odstrasza wszystkich niechcianych gości.!";
        }
    }

    public override int SpellPrice
    {
        get
        {
            return price;
        }
    }

    protected override void Start()
    {
        base.Start();
        // The click listener and the key check in Update both call SummonDracula, so one set of
        // guards covers both inputs.
        GetComponent<Button>().onClick.AddListener(() => { SummonDracula(); });
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4))
        {
            SummonDracula();
        }
    }

    public void SummonDracula()
    {
        Debug.Log(">>> SPELL " + SpellId + " czy uzyty? " + used);
        // Both the used flag and a non-interactable button block a second cast, so repeated key
        // presses during the cooldown do nothing.
        if (!used && GetComponent<Button>().interactable)
        {
            PlayMagicSound();
            ReferenceController.Instance.nietoperzDracula.SetActive(true);
            used = true;
            cooldownController.StartCooldown(this);
            NonInteractButton();
            SpellController.Instance.SaveCooldownOfSpell(this);
            CheckAchievement("UseDraculaSpellXTimes");
        }
    }

    /// <summary>
    /// Levels 1, 2 and 3 give 360, 180 and 60; at any other level the cooldown is left unchanged.
    /// The NoCooldown setting is checked last, so its 7-second value overrides the level value.
    /// </summary>
    protected override void SetCooldown()
    {
        if (GetLevel == 1)
            ChangeCooldown(360);
        if (GetLevel == 2)
            ChangeCooldown(180);
        if (GetLevel == 3)
            ChangeCooldown(60);
        if (UserSettings.Instance.NoCooldown)
            ChangeCooldownInSeconds(7);
    }

    /// <summary>
    /// Returns the cooldown one level up: level 0 gives 360 (the level-1 value) and level 2 gives
    /// 60; level 3 and any other level give 0.
    /// </summary>
    public override int GetNextLevelCooldown()
    {
        if (GetLevel == 0)
            return 360;
        if (GetLevel == 1)
            return 180;
        if (GetLevel == 2)
            return 60;
        if (GetLevel == 3)
            return 0;
        return 0;
    }

    /// <summary>
    /// Level 0 reports 360, the same as level 1.
    /// </summary>
    public override int GetCurrentLevelCooldown()
    {
        if (GetLevel == 0)
            return 360;
        if (GetLevel == 1)
            return 360;
        if (GetLevel == 2)
            return 180;
        if (GetLevel == 3)
            return 60;
        return 0;
    }

    public override void UseSpell()
    {
        // Acts only after SummonDracula has set used, and not during the tutorial.
        if (used && !TutorialPlayController.IsActive)
        {
            Debug.Log("UseSpell");
            GuestQueue.Instance.ScareUnwantedGuests();
        }
    }
}

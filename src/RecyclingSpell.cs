/*
 * Spell used through its button or the 3 key. A use raises the static onSpellUse event for its
 * subscribers, plays a sound, locks the button and starts a cooldown of 60, 40 or 20 minutes by
 * level. The use time is saved so Spell.Start can resume the countdown after a reload.
 */
using Assets.Scripts.Spells;
using UnityEngine;
using UnityEngine.UI;

public class RecyclingSpell : Spell
{
    public delegate void SpellUse();

    /// <summary>
    /// Raised once per successful use. It is null when nothing has subscribed, hence the check
    /// before raising it.
    /// </summary>
    public static event SpellUse onSpellUse;

    public override SpellController.SpellType SpellId
    {
        get
        {
            return SpellController.SpellType.Recycling;
        }
    }

    public override string SpellTitle
    {
        get
        {
            return "Recycling";
        }
    }

    public override string SpellDescription
    {
        get
        {
            return "Wszystkie śmieci spod pokoi sprzątają się same";
        }
    }

    public override int SpellPrice
    {
        get
        {
            return this.price;
        }
    }

    public override void UseSpell()
    {
        Debug.Log(">>> SPELL " + this.SpellId + " czy uzyty? " + this.used);

        ReferenceController rc = ReferenceController.Instance;
        // Refuses a use while cooling down, during the play tutorial, or when the button is
        // disabled, which also covers level 0.
        if (!this.used && !TutorialPlayController.IsActive && this.gameObject.GetComponent<Button>().interactable)
        {
            this.CheckAchievement("UseRecyclingSpellXTimes");
            if (RecyclingSpell.onSpellUse != null)
            {
                RecyclingSpell.onSpellUse();
            }

            this.PlayMagicSound();
            this.used = true;
            this.gameObject.GetComponent<Button>().interactable = false;
            // SetCooldown runs first so cooldownLeft is back at the full length that StartCooldown
            // copies.
            this.SetCooldown();
            this.cooldownController.StartCooldown(this);
            var spellController = SpellController.Instance;
            spellController.SaveCooldownOfSpell(this);	
        }
    }

    protected override void Start()
    {
        base.Start();
        this.GetComponent<Button>()
            .onClick.AddListener(() => {
                this.UseSpell();
            });
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3))
        {
            this.UseSpell();
        }
    }

    /// <summary>
    /// Level 0 leaves the cooldown unchanged. NoCooldown replaces the level value with 5 seconds.
    /// </summary>
    protected override void SetCooldown()
    {
        if (this.GetLevel == 1)
        {
            this.ChangeCooldown(60);
        }

        if (this.GetLevel == 2)
        {
            this.ChangeCooldown(40);
        }

        if (this.GetLevel == 3)
        {
            this.ChangeCooldown(20);
        }

        if (UserSettings.Instance.NoCooldown)
        {
            this.ChangeCooldownInSeconds(5);
        }
    }

    /// <summary>
    /// Minutes for the level after the current one, with 0 once level 3 is reached.
    /// </summary>
    public override int GetNextLevelCooldown()
    {
        if (this.GetLevel == 0)
        {
            return 60;
        }

        if (this.GetLevel == 1)
        {
            return 40;
        }

        if (this.GetLevel == 2)
        {
            return 20;
        }

        if (this.GetLevel == 3)
        {
            return 0;
        }

        return 0;
    }

    public override int GetCurrentLevelCooldown()
    {
        // Level 0 reports the level 1 value, since the first purchase yields that level.
        if (this.GetLevel == 0)
        {
            return 60;
        }

        if (this.GetLevel == 1)
        {
            return 60;
        }

        if (this.GetLevel == 2)
        {
            return 40;
        }

        if (this.GetLevel == 3)
        {
            return 20;
        }

        return 0;
    }
}

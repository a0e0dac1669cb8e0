/*
 * Spell used through its button or the 1 key. It multiplies QuasimodoMovement speed by 1.5 for 20
 * seconds and then divides the same factor back out. A use also locks the button, starts the
 * cooldown from the current cooldownLeft and saves the use time for Spell.Start. isActive and used
 * together stop a second boost while one is running or cooling down.
 */
using Assets.Scripts.Spells;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShoesSpell : Spell
{
    private bool isActive;
    /// <summary>
    /// Applied by multiplying and undone by dividing. Speed 4 becomes 6 and returns to 4, provided
    /// nothing else changed the speed in between.
    /// </summary>
    private float multiplier = 1.5f;

    public override SpellController.SpellType SpellId
    {
        get
        {
            return SpellController.SpellType.Shoes;
        }
    }

    public override string SpellTitle
    {
        get
        {
            return "Lekkie Buty";
        }
    }

    public override string SpellDescription
    {
        get
        {
            return "Quasimodo porusza się x2 szybciej przez 45 sekund!";
        }
    }

    public override int SpellPrice
    {
        get
        {
            return this.price;
        }
    }

	public override void CooldownEnded(){
		Debug.Log ("COOLDOWN END " + SpellId);
		this.used = false;
        this.gameObject.GetComponent<Button>().interactable = true;
    }	
	
    public override void UseSpell()
    {
		Debug.Log(">>> SPELL " + this.SpellId + " czy uzyty? " + this.used);
        // On top of the base checks, isActive stops a boost from stacking while one is still
        // running.
        if (!this.used && !TutorialPlayController.IsActive && !this.isActive && this.gameObject.GetComponent<Button>().interactable)
        {
            this.CheckAchievement("UseShoesSpellXTimes");
            this.PlayMagicSound();
            this.isActive = true;
            QuasimodoController.Instance.gameObject.GetComponent<QuasimodoMovement>().speed = QuasimodoController.Instance.gameObject.GetComponent<QuasimodoMovement>().speed * multiplier;
            this.used = true;
            this.gameObject.GetComponent<Button>().interactable = false;
            // This method calls no SetCooldown, so the countdown starts from the cooldownLeft last
            // set by ChangeStateOfSpell or Start.
            this.cooldownController.StartCooldown(this);
            var spellController = SpellController.Instance;
            spellController.SaveCooldownOfSpell(this);
            // Invoke finds the method by name, so renaming DisableFastShoes breaks the reset
            // without any compile error.
            Invoke("DisableFastShoes", 20);
        }
    }

    /// <summary>
    /// Takes the multiplier back off the current speed, so the speed from before the boost returns.
    /// </summary>
    private void DisableFastShoes()
    {
        // Clearing isActive alone does not allow a new use, because used stays true until the
        // cooldown ends.
        this.isActive = false;
        QuasimodoController.Instance.gameObject.GetComponent<QuasimodoMovement>().speed = QuasimodoController.Instance.gameObject.GetComponent<QuasimodoMovement>().speed / multiplier;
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
        if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
        {
            this.UseSpell();
        }
    }


    /// <summary>
    /// Level 0 leaves the cooldown unchanged. NoCooldown sets 25 seconds here, which
    /// ChangeStateOfSpell replaces with 21 when it is the caller.
    /// </summary>
    protected override void SetCooldown()
    {
        if(this.GetLevel == 1)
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
            this.ChangeCooldownInSeconds(25);
        }
    }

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

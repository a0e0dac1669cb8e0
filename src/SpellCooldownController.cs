/*
 * Shows a spell's countdown as a shrinking fill on this object's image and as time text in a
 * child. StartCooldown copies the spell's CooldownTime, and Update subtracts frame time and
 * shrinks the fill. At zero, EndCooldown clears the text and calls the spell's CooldownEnded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpellCooldownController : MonoBehaviour
{

    private float time;
    /// <summary>
    /// Full length, used as the fill rate. With 3600 seconds the fill drops by 1/3600 per second
    /// and reaches 0 when time does.
    /// </summary>
    private float waitTime;
    private bool cooldownEnabled;
    private Text textField;
    private Image imageToFill;
	Assets.Scripts.Spells.Spell spell;

    void Awake()
    {
		Debug.Log (">>> COOLDOWN START AFTER");
        imageToFill = GetComponent<Image>();
        this.textField = GetComponentInChildren<Text>();
        imageToFill.enabled = false;
        cooldownEnabled = false;
        textField.text = string.Empty;
    }

    void Update()
    {
        if (cooldownEnabled)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                SetTextField();
                imageToFill.fillAmount -= 1.0f / waitTime * Time.deltaTime;
            }

            // Without a started spell nothing ends. A time of 0 or less at the start ends on the
            // next frame.
            if (spell != null && time <= 0)
            {
                EndCooldown();
            }
        }
    }

	public void StartCooldown(Assets.Scripts.Spells.Spell spell)
    {
		Debug.Log (">>>>>SpellCooldownController " + spell.SpellId);
        // Covers a StartCooldown call that arrives before Awake has cached the components.
        if (imageToFill == null)
        {
            imageToFill = GetComponent<Image>();
            this.textField = GetComponentInChildren<Text>();
        }

		this.spell = spell;
        imageToFill.enabled = true;
        imageToFill.fillAmount = 1.0f;
        this.time = this.spell.CooldownTime;
        this.waitTime = this.spell.CooldownTime;
        cooldownEnabled = true;
    }

    private void SetTextField()
    {
        TimeSpan time = TimeSpan.FromSeconds(this.time);

        // Short NoCooldown countdowns show mm:ss and others show hh:mm:ss, so 3000 seconds reads
        // 00:50:00.
        if (UserSettings.Instance.NoCooldown)
        {
            textField.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        }
        else
        {
            textField.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }
    }

    public void EndCooldown()
    {
		Debug.Log ("KOŃCZĘ COOLDOWN" + spell);
        if (spell != null)
        {
			Debug.Log ("KOŃCZĘ COOLDOWN");
            imageToFill.enabled = true;
            imageToFill.fillAmount = 0;
            cooldownEnabled = false;
            textField.text = string.Empty;
            this.spell.CooldownEnded();
        }
    }

	/// <summary>
	/// Ends with the passed spell, so it works even when this controller never started one. The
	/// stored spell stays as it was.
	/// </summary>
	public void EndCooldown(Assets.Scripts.Spells.Spell spell)
    {
		Debug.Log ("KOŃCZĘ COOLDOWN" + spell);
        if (spell != null)
        {
			Debug.Log ("KOŃCZĘ COOLDOWN");
            imageToFill.enabled = true;
            imageToFill.fillAmount = 0;
            cooldownEnabled = false;
            textField.text = string.Empty;
            spell.CooldownEnded();
        }
    }
}

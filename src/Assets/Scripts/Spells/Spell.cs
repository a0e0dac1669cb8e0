/*
 * Base behaviour for a spell button. A subclass supplies the type, texts, per-level cooldowns,
 * SetCooldown and UseSpell; this class links the button to SpellController's saved level, price
 * and last-use time. Awake caches the image, the child SpellCooldownController and the price.
 * Start runs ChangeStateOfSpell, which sets colours, interactability and cooldown length, and then
 * resumes a countdown if the saved last use is recent enough. The cooldown controller reads
 * CooldownTime and calls CooldownEnded at zero, and two static events of other controllers re-run
 * ChangeStateOfSpell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Spells
{
    public abstract class Spell : MonoBehaviour
    {
		/// <summary>
		/// Full cooldown length in seconds. Start compares elapsed time with it only after
		/// ChangeStateOfSpell has let SetCooldown replace this starting value.
		/// </summary>
		int cooldown = 2;
        private const int maxSpellLevel = 3;
        private Image image;
        /// <summary>
        /// Seconds the next countdown starts from. SpellCooldownController copies it through
        /// CooldownTime and never writes it back.
        /// </summary>
        private int cooldownLeft;
        /// <summary>
        /// True from a successful UseSpell until CooldownEnded; subclasses check it to refuse a
        /// second use.
        /// </summary>
        protected bool used;
        protected int price;

        public abstract SpellController.SpellType SpellId { get; }
        public abstract string SpellTitle { get; }
        public abstract string SpellDescription { get; }
        public abstract int SpellPrice { get; }
        public abstract int GetNextLevelCooldown();
        public abstract int GetCurrentLevelCooldown();
        protected abstract void SetCooldown();
        public abstract void UseSpell();

        public int CooldownTime { get { return cooldownLeft; } }

        public bool SpellUsed { get { return used; } }

        /// <summary>
        /// Level 0 means not bought. It is returned both when no SpellController exists and when
        /// the controller has no saved item for this type.
        /// </summary>
        public int GetLevel
        {
            get
            {
                if (SpellController.Instance != null)
                {
                    return SpellController.Instance.GetSpellLevel(this.SpellId);
                }

                return 0;
            }
        }

        public bool SpellCanBuy
        {
            get
            {
                if (UserSettings.Instance.Money >= SpellPrice)
                {
                    return true;
                }

                return false;
            }
         }

        public bool SpellReachMaxLvl
        {
            get
            {
                // Level 3 is the top, and SpellController.BuySpell refuses another purchase from
                // there.
                return this.GetLevel >= maxSpellLevel;
            }
        }

        public virtual void CooldownEnded()
        {
            this.used = false;
            this.gameObject.GetComponent<Button>().interactable = true;
        }

        protected SpellCooldownController cooldownController { get; set; }

        /// <summary>
        /// The events are static, so unsubscribing in OnDisable stops them from reaching a disabled
        /// or destroyed spell.
        /// </summary>
        void OnEnable()
        {
            TutorialPlayController.onTutorialDeactivate += ChangeStateOfSpell;
            MicropaymentsConfirmationController.onMicroBought += this.ChangeStateOfSpell;
        }

        void OnDisable()
        {
            TutorialPlayController.onTutorialDeactivate -= ChangeStateOfSpell;
            MicropaymentsConfirmationController.onMicroBought -= this.ChangeStateOfSpell;
        }

        private void Awake()
        {
            this.cooldownController = this.GetComponent<Transform>().GetComponentInChildren<SpellCooldownController>();
            this.image = this.GetComponent<Image>();
            // Reads the price through FindObjectOfType, because SpellController.Instance may not
            // be set during Awake; a scene without a SpellController leaves the price at 0.
            SpellController spellController = FindObjectOfType<SpellController>();
            if (spellController != null) this.price = spellController.GetSpellPrice(this);
            Debug.Log(this.SpellId + " " + price);
        }

        protected virtual void Start()
        {
            if (gameObject.GetComponent<Button>() == null) return;

            if (SpellController.Instance == null)
            {
                // Without a controller there is no level or saved use time, so the button just
                // stays disabled.
                gameObject.GetComponent<Button>().interactable = false;
                return;
            }

            this.ChangeStateOfSpell();
            TimeSpan span = SpellController.Instance.GetHowLongAgoUseSpell(this.SpellId);
            // A zero span means no saved use, so nothing resumes, and NoCooldown mode skips
            // resuming too. Example: level 1 sets cooldown to 3600, so a use 600 seconds ago gives
            // cooldownLeft 3000, with elapsed seconds rounded to the nearest whole number.
            if (span.TotalSeconds != 0 && span.TotalSeconds < cooldown && !UserSettings.Instance.NoCooldown)
            {
                this.cooldownLeft = cooldown - Convert.ToInt32(span.TotalSeconds);
                this.gameObject.GetComponent<Button>().interactable = false;
                this.cooldownController.StartCooldown(this);
            }
        }

        /// <summary>
        /// The steps run in this order so that the NoCooldown block at the end overrides the length
        /// SetCooldown chose.
        /// </summary>
        public void ChangeStateOfSpell()
        {
            this.ChangePrice();
            this.SetBackgroundColor();

            // A level 0 spell is locked and half transparent. Outside the tutorial, the level
            // check below keeps it locked.
            if (this.GetLevel == 0)
            {
                this.NonInteractButton();
                this.SetHalfColor();
				this.SetCooldown();
            }

            if (TutorialPlayController.IsActive || TutorialUI.IsActive)
            {
                this.SetHalfColor();
                // Start resumes a saved cooldown from this value during a tutorial too.
                this.SetCooldown();
            }
            else
            {
                if (this.GetLevel > 0)
                {
                    this.SetInteractableButton();
                    this.SetFullColor();
					this.SetCooldown();
				}
            }

            // In NoCooldown mode these fixed second values replace SetCooldown's result: 7 for
            // Dracula, 21 for Shoes and 3 otherwise. A later SetCooldown call, as
            // RecyclingSpell.UseSpell makes, replaces them again.
            if (UserSettings.Instance.NoCooldown) {
				if (this.SpellId.Equals (SpellController.SpellType.Dracula)) {
					this.cooldown = 7;
					this.cooldownLeft = 7;
				} else if (this.SpellId.Equals (SpellController.SpellType.Shoes)) {
					this.cooldown = 21;
					this.cooldownLeft = 21;
				} else {
					this.cooldown = 3;
					this.cooldownLeft = 3;
				}
			}
        }

        /// <summary>
        /// SpellController.BuySpell runs this after saving the new level, so the refresh sees it.
        /// Ending the cooldown then re-enables the button through CooldownEnded.
        /// </summary>
        public void SpellWasBought()
        {
            this.ChangeStateOfSpell();
            this.cooldownController.EndCooldown(this);
        }

        private void ChangePrice()
        {
            // SpellController prices the next level, so after a purchase this holds the following
            // upgrade's price.
            this.price = SpellController.Instance.GetSpellPrice(this);
        }

        protected void ChangeCooldown(int newCooldown)
        {
            // Takes minutes, so 60 becomes 3600 seconds. It also restarts cooldownLeft at the full
            // length.
            this.cooldown = newCooldown * 60;
            this.cooldownLeft = this.cooldown;
        }
        protected void ChangeCooldownInSeconds(int newCooldown)
        {
            this.cooldown = newCooldown;
            this.cooldownLeft = this.cooldown;
        }

        private void SetBackgroundColor()
        {
            // Refetches the cached references when either is unset, so the method works even if it
            // runs before Awake has filled them.
            if (this.image == null || this.cooldownController == null)
            {
                this.image = this.GetComponent<Image>();
                this.cooldownController = this.GetComponent<Transform>().GetComponentInChildren<SpellCooldownController>();
            }

            if (!UserSettings.Instance.NoCooldown)
            {
                // Needs a spellBackground entry for each level in use, from 0 up to 3, because
                // Find gives null for a level with none.
                this.image.sprite = SpellController.Instance.spellBackground.Find(x => x.levelOfSpell == this.GetLevel).background;
                this.cooldownController.GetComponent<Image>().sprite = SpellController.Instance.spellBackground.Find(x => x.levelOfSpell == this.GetLevel).background;
            }
            else
            {
                this.image.sprite = SpellController.Instance.NoCooldownBackground;
                this.cooldownController.GetComponent<Image>().sprite = SpellController.Instance.NoCooldownBackground;
            }
        }
        private void SetFullColor()
        {
			// Full opacity on the first child's image marks a usable spell, while SetHalfColor
			// uses 0.5; the colour channels are kept.
			var color = this.transform.GetChild(0).GetComponent<Image>().color;
            color = new Color(color.r, color.g, color.b, 1);
            this.transform.GetChild(0).GetComponent<Image>().color = color;
        }

        private void SetHalfColor()
        {
            var color = this.transform.GetChild(0).GetComponent<Image>().color;
            color = new Color(color.r, color.g, color.b, 0.5f);
            this.transform.GetChild(0).GetComponent<Image>().color = color;
        }


        public void NonInteractButton()
        {
            this.gameObject.GetComponent<Button>().interactable = false;
        }

        private void SetInteractableButton()
        {
            this.gameObject.GetComponent<Button>().interactable = true;
        }

        protected void PlayMagicSound()
        {
            AudioSource magicSound = transform.parent.GetComponent<AudioSource>();
            if (magicSound != null)
            {
                magicSound.Play();
            }
        }

        protected void CheckAchievement(string spellAchievement)
        {
            // Each use counts toward the shared use-count achievement and toward the one the
            // subclass names.
            AchievementsController.Instance.AddAchievementOccurence("UseSpellXTimes");
            AchievementsController.Instance.AddAchievementOccurence(spellAchievement);
        }
    }

}

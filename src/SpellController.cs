/*
 * Scene-wide registry of the four spell components and of each spell's saved level and last-use
 * time. These are stored through UserSettings under Spells plus the active scene name, so each
 * scene keeps its own levels. BuySpell acts on CurrentSpellType: it checks money and max level,
 * takes the price, raises and saves the level, then refreshes the spell and the detail buttons.
 * Prices come from the Spells XML resource for the next level. The instance survives scene loads
 * until the next scene's SpellController replaces it in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Xml;
using Assets.Scripts.Spells;
using RPG_FSM_AI.Spawn;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SpellController : MonoBehaviour
{

    public enum SpellType
    {
        None,
        Shoes,
        GoodMood,
        Recycling,
        Dracula
    }

    /// <summary>
    /// Filled in Awake with one component of each spell type; the lookups below expect all four in
    /// the scene.
    /// </summary>
    public List<Spell> spells;
    public List<SpellBackground> spellBackground;
    /// <summary>
    /// Chooses which spell BuySpell, SpellCanBuy and SpellReachMaxLvl act on.
    /// </summary>
    public SpellType CurrentSpellType;
    public Sprite NoCooldownBackground;
    private static SpellController _Instance;
    string SpellController_KEY = "Spells";
    /// <summary>
    /// Saved levels and use times for this scene, one item per spell type. The update methods
    /// replace an item rather than adding a second one.
    /// </summary>
    List<SpellItem> spellsOfCurrentLevel;

    public static SpellController Instance
    {
        get
        {
            // Falls back to a scene search, so callers that arrive before Awake still get the
            // controller.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<SpellController>();
            }
            return _Instance;
        }
    }
	
    private void Awake()
    {
		spells = new List<Spell>();
		spells.Add(FindObjectOfType<DraculaSpell>());
		spells.Add(FindObjectOfType<GoodMoodSpell>());
		spells.Add(FindObjectOfType<RecyclingSpell>());
		spells.Add(FindObjectOfType<ShoesSpell>());

		if (spellsOfCurrentLevel == null)
        {
            spellsOfCurrentLevel = UserSettings.GetSpellItems(SpellController_KEY + SceneManager.GetActiveScene().name);
        }

        // The instance of the scene just loaded takes over with the spells and saved items loaded
        // above; the one kept from the scene before is destroyed.
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(_Instance.gameObject);
            _Instance = this;
        }
    }

    void Start()
    {
        // Kept across loads, but the next scene's Awake destroys it and uses its own instance.
        DontDestroyOnLoad(gameObject);
    }


	void Update(){
	}


    public int GetSpellLevel(SpellController.SpellType typeOfSpell)
    {
        // Loads lazily, because Spell.Awake reaches here through GetSpellPrice, possibly before
        // this Awake has run.
        if (this.spellsOfCurrentLevel == null)
        {
            spellsOfCurrentLevel = UserSettings.GetSpellItems(SpellController_KEY + SceneManager.GetActiveScene().name);
        }

        if (spellsOfCurrentLevel.Count == 0 || !spellsOfCurrentLevel.Exists(x => x.TypeOfSpell.Equals(typeOfSpell)))
        {
            return 0;
        }

        return spellsOfCurrentLevel.Find(x => x.TypeOfSpell.Equals(typeOfSpell)).levelOfSpell;
    }

    public Spell GetSpell(SpellType typeOfSpell)
    {
        if (spells.Count > 0)
        {
            return spells.Find(x => x.SpellId.Equals(typeOfSpell));
        }

        return null;
    }

    public void BuySpell()
    {
        Spell s = this.spells.Find(x => x.SpellId.Equals(this.CurrentSpellType));

        // Money is taken before the level rises. SpellWasBought runs after the save so the spell
        // refreshes with its new level and next price.
        if (s.SpellCanBuy && !s.SpellReachMaxLvl)
        {
            UserSettings.Instance.SubtractMoney(s.SpellPrice);
            Gameplay.Instance.RefreshHUD();
            this.UpdateSpellInformation(s);
            s.SpellWasBought();
            var spellListeners = FindObjectsOfType<SpellDetailButton>();
            foreach (var spellDetailButton in spellListeners)
            {
                spellDetailButton.UpdateSpellLevel();
            }

            SpellsTitleController.Instance.SetImageAndTitleOfSpell(s.SpellId);
        }
        else
        {
			DebugHelper.Log("Zakup niemożliwy");
        }
    }

    
    private void UpdateSpellInformation(Spell s)
    {
        if (spellsOfCurrentLevel.Count == 0 || !spellsOfCurrentLevel.Exists(x => x.TypeOfSpell.Equals(s.SpellId)))
        {
            // The first purchase creates a level 1 item, and later ones swap in a copy one level
            // higher. The copy has no lastUsedDate, so the saved use time resets, in line with
            // SpellWasBought ending the countdown.
            spellsOfCurrentLevel.Add(new SpellItem
            {
                levelOfSpell = 1,
                TypeOfSpell = s.SpellId
            });
        }
        else
        {
            SpellItem itemToChange = spellsOfCurrentLevel.Find(x => x.TypeOfSpell.Equals(s.SpellId));

            var item = new SpellItem
            {
                levelOfSpell = itemToChange.levelOfSpell + 1,
                TypeOfSpell = itemToChange.TypeOfSpell,
            };

            spellsOfCurrentLevel.Remove(itemToChange);
            spellsOfCurrentLevel.Add(item);
        }

        UserSettings.SaveSpellInformation(SpellController_KEY + SceneManager.GetActiveScene().name, spellsOfCurrentLevel);
    }

    public void SaveCooldownOfSpell(Spell s)
    {
        if (spellsOfCurrentLevel.Count == 0 || !spellsOfCurrentLevel.Exists(x => x.TypeOfSpell.Equals(s.SpellId)))
        {
            // Using a spell that has no saved item records it at level 1 together with the use
            // time.
            spellsOfCurrentLevel.Add(new SpellItem
            {
                levelOfSpell = 1,
                TypeOfSpell = s.SpellId,
                lastUsedDate = DateTime.Now
            });
        }
        else
        {
            SpellItem itemToChange = spellsOfCurrentLevel.Find(x => x.TypeOfSpell.Equals(s.SpellId));

            var item = new SpellItem
            {
                levelOfSpell = itemToChange.levelOfSpell,
                TypeOfSpell = itemToChange.TypeOfSpell,
                lastUsedDate = DateTime.Now
            };

            spellsOfCurrentLevel.Remove(itemToChange);
            spellsOfCurrentLevel.Add(item);
        }

        UserSettings.SaveSpellInformation(SpellController_KEY + SceneManager.GetActiveScene().name, spellsOfCurrentLevel);
    }

    public TimeSpan GetHowLongAgoUseSpell(SpellType typeOfSpell)
    {
        if (spellsOfCurrentLevel.Exists(x => x.TypeOfSpell.Equals(typeOfSpell)))
        {
            DateTime d = spellsOfCurrentLevel.Find(x => x.TypeOfSpell.Equals(typeOfSpell)).lastUsedDate;

            return DateTime.Now.Subtract(d);
        }
        // A zero span stands for no saved use, and Spell.Start skips resuming on zero.
        return new TimeSpan();
    }

    public bool SpellReachMaxLvl()
    {

        Spell s = this.spells.Find(x => x.SpellId.Equals(this.CurrentSpellType));

        return s.SpellReachMaxLvl;
    }

    public bool SpellCanBuy()
    {
        Spell s = this.spells.Find(x => x.SpellId.Equals(this.CurrentSpellType));

        return s.SpellCanBuy;
    }

    public int GetSpellPrice(Spell s)
    {
        // Reloads and parses the resource on each call. Under the root, the element named after
        // the spell type holds children whose level attribute must equal the current level plus
        // one, so at level 1 the price comes from the level 2 child.
        TextAsset xmlTextAsset = (TextAsset)Resources.Load("Spells");
        XmlDocument doc = new XmlDocument();
        // A null resolver stops the parser from fetching external resources.
        doc.XmlResolver = null;
        string xmlData = xmlTextAsset.text;

        doc.LoadXml(xmlData);
        XmlElement documentElement = doc.DocumentElement;
        XmlElement spellElement = documentElement[s.SpellId.ToString()];

        if (spellElement != null)
        {
            foreach (XmlElement element in spellElement)
            {
                if (element.GetAttribute("level").Equals((s.GetLevel + 1).ToString()))
                {
                    int price = 0;

                    // Text that fails to parse gives a price of 0.
                    int.TryParse(element.InnerText, out price);

                    return price;
                }
            }
        }

        // A missing spell element or level, such as the one after level 3, gives a price of 1.
        return 1;
    }
}

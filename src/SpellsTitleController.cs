using Assets.Scripts.Spells;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spell shop header: the icon and title of the spell chosen with a SpellDetailButton.
/// </summary>
public class SpellsTitleController : MonoBehaviour
{
    private static SpellsTitleController _Instance;
    public static SpellsTitleController Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<SpellsTitleController>();
            }
            return _Instance;
        }
    }

    [SerializeField]
    private Image spellImage;
    [SerializeField]
    private Text spellTitle;

    void Awake()
    {
        _Instance = this;
    }

    public void SetImageAndTitleOfSpell(SpellController.SpellType spellType)
    {
        Spell spell = SpellController.Instance.GetSpell(spellType);

        // Child 0 of a spell button is its icon (Spell.SetFullColor).
        spellImage.sprite = spell.transform.GetChild(0).GetComponent<Image>().sprite;
        spellTitle.text = spell.SpellTitle;
    }
}

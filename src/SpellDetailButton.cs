using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A spell in the spell shop: shows its level and, when clicked, makes it the spell BuySpell buys.
/// </summary>
public class SpellDetailButton : MonoBehaviour
{
    public SpellController.SpellType TypeOfSpell;

    [SerializeField]
    private Text levelText;

    void Start()
    {
        UpdateSpellLevel();
    }

    public void UpdateSpellLevel()
    {
        levelText.text = SpellController.Instance.GetSpellLevel(TypeOfSpell).ToString();
    }

    public void OnClick()
    {
        SpellController.Instance.CurrentSpellType = TypeOfSpell;
        SpellsTitleController.Instance.SetImageAndTitleOfSpell(TypeOfSpell);
    }
}

/*
 * Drives one shop button for a buyable room item. Start reads the item's current level from the
 * static ItemController.level and shows either the owned object or a translucent preview. It
 * applies the item's gameplay effect and hides the button once the maximum level is reached. A
 * click opens the shared confirmation window for this item. Buy then takes the money, raises the
 * level through ItemController, shows the object, enables its effect and records achievements.
 * Hovering switches the scene outline to green and back while the item is not purchased.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Item : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Selects the branch taken in each switch below; a switch that does not list the type does
    /// nothing for it.
    /// </summary>
    public ItemController.ItemType ItemId;
    public GameObject particleObj;
    [SerializeField]
    private int price;
    [SerializeField]
    private GameObject objectToShow, objectToHide;
    private bool purchased;
    private LevelItemsStatistic statisticWindow;
    private SpellsTitleController spellWindow;
    /// <summary>
    /// Jaki poziom ma aktualnie w grze dany przedmiot
    /// </summary>
    protected int itemLevel { get; set; }

    public string ItemDescription
    {
        get
        {
            switch (ItemId)
            {
                case ItemController.ItemType.Pot:
                    return "Franek, pośpiesz się!";
                case ItemController.ItemType.Furnace:
                    return "Franek, pali się!";
                case ItemController.ItemType.BigItem:
                    return "Ekskluzywnie!";
                case ItemController.ItemType.NextToDoor:
                    return "Ładnie tu...";
                default:
                    return string.Empty;
            }
        }
    }



    public int ItemPrice
    {
        get
        {
            return price;
        }
        set
        {
            price = value;
        }
    }

    public bool ItemCanBuy
    {
        get
        {
           
            // Equal money is enough: with 100 money and a price of 100, the item counts as
            // affordable.
            if (UserSettings.Instance.Money >= ItemPrice)
            {
                return true;
            }
            else
                return false;
        }
    }

    public bool ItemPurchased
    {
        get
        {
            return purchased;
        }
        set
        {
            purchased = value;
        }
    }

    void Start()
    {

        statisticWindow = FindObjectOfType<LevelItemsStatistic>();
        this.gameObject.GetComponentInChildren<Text>().text = ItemPrice.ToString();
        // Without a loaded level, the item is shown only as a translucent preview and none of the
        // level checks below run.
        if (ItemController.level == null)
            ToAlphaObject();
        if (ItemController.level != null)
        {
            // These checks are not exclusive. With level 1 and a maximum of 1, the object is shown
            // and its effect enabled, and then the button itself is deactivated because nothing
            // more can be bought.
            itemLevel = ItemController.level.CheckItemLevel(ItemId);
            if (itemLevel > 0)
            {
                ActivateObject();
                EnableFunctionality();


            }
            if (itemLevel == 0)
            {
                ToAlphaObject();
            }
            if (itemLevel == ItemController.level.MaxItemLevel(ItemId))
            {
                this.gameObject.SetActive(false);
            }
        }
        GetComponent<Button>().onClick.AddListener(delegate { ShowConfirmation(); });
    }

    public void ShowConfirmation()
    {
        // The window opens only when the tutorial allows this item and no statistics or spell
        // window is showing.
        if(IfTutorialUiIsActiveChangeState() && !IsSpellOrStatisticActive())
        {
            Gameplay.Instance.PlayClickSound();
            // Clears any earlier outline before the shared window is reused. The window's item is
            // set to this one and roomItem is cleared, so the window acts on this shop item,
            // placed at the button's local position.
            ConfirmationWindowGameStore.Instance.DeactivateOutline();
            ConfirmationWindowGameStore.Instance.gameObject.SetActive(true);
            ConfirmationWindowGameStore.Instance.item = this;
            ConfirmationWindowGameStore.Instance.roomItem = null;
            ConfirmationWindowGameStore.Instance.ChangePosition(GetComponent<RectTransform>().localPosition);
            ConfirmationWindowGameStore.Instance.ShowPanel();
            ChangeOutlineToGreen();
        }
    }


    private bool IsSpellOrStatisticActive()
    {
        // The windows are searched for lazily, so a window that did not exist at Start can still
        // be found here; a window that is missing or inactive does not block.
        if (statisticWindow == null)
            statisticWindow = FindObjectOfType<LevelItemsStatistic>();
        if (spellWindow == null)
            spellWindow = FindObjectOfType<SpellsTitleController>();

        if ((statisticWindow != null && statisticWindow.gameObject.activeInHierarchy) || (spellWindow != null && spellWindow.gameObject.activeInHierarchy))
            return true;
        else
            return false;
    }

    public void ChangeOutlineToGreen()
    {
        if (!ItemPurchased)
        {
            // Resets the previous outline, moves the object to its green outline layer and points
            // the scene-wide OutlineSystem at the OutlineGreen layer, so that layer is drawn in
            // green.
            ConfirmationWindowGameStore.Instance.DeactivateOutline();
            if(objectToShow != null && objectToShow.GetComponent<MaterialChanger>())
            {
                objectToShow.GetComponent<MaterialChanger>().ChangeLayerToGreenOutline();
            }
            OutlineSystem masterOutline = FindObjectOfType<OutlineSystem>();
            if (masterOutline != null)
            {
                masterOutline.outlineColor = Color.green;
                masterOutline.outlineLayer = LayerMask.GetMask("OutlineGreen");
            }
        }
    }

    public void ChangeOutlineToDefault()
    {
        if (!ItemPurchased)
        {
            Debug.Log("Zmieniam outline na bialy: " + ItemId);
            // Restores the white outline over the Outline and MiniGame Kettle layers; the object's
            // material is reset only when an OutlineSystem exists in the scene.
            OutlineSystem masterOutline = FindObjectOfType<OutlineSystem>();
            if (masterOutline != null)
            {
                masterOutline.outlineColor = Color.white;
                masterOutline.outlineLayer = LayerMask.GetMask("Outline", "MiniGame Kettle");
                ChangeMaterialToDefault();
            }
        }
    }

    public void ChangeMaterialToDefault()
    {
        if(objectToShow != null && objectToShow.GetComponent<MaterialChanger>())
        {
            objectToShow.GetComponent<MaterialChanger>().ChangeLayerToDefault();
        }
    }

    public void Buy()
    { 
        // Money is checked again at purchase time; with too little money the call does nothing and
        // shows no message.
        if (UserSettings.Instance.Money >= price)
        {
            ShowParticles();
            Debug.Log("Kupuje przedmiot: " + ItemId);
            purchased = true;
            UserSettings.Instance.SubtractMoney(price);
            Gameplay.Instance.RefreshHUD();
            ItemPurchased = true;
            // The level check below runs after BuyItem and hides the button when the level then
            // equals the maximum for this type.
            ItemController.Instance.BuyItem(ItemId);
            ActivateObject();
            EnableFunctionality();
            if (ItemController.level.CheckItemLevel(ItemId) == ItemController.level.MaxItemLevel(ItemId))
            {
                this.gameObject.SetActive(false);
            }
            // The price is added as the amount for the spending achievement, and buying either
            // table counts toward the first-table achievement.
            AchievementsController.Instance.AddAchievementOccurence("SpendXMoneyOnFurnitures", ItemPrice);
            if (ItemId.Equals(ItemController.ItemType.Table1) || ItemId.Equals(ItemController.ItemType.Table2))
            {
                AchievementsController.Instance.AddAchievementOccurence("FirstTable");
            }
            if (ItemController.level.AllTablesWasBought())
            {
                // The achievement key is AllTables followed by the current level's name, so each
                // level has its own all-tables achievement.
                AchievementsController.Instance.AddAchievementOccurence("AllTables" + ItemController.level.levelName);
            }
        }

    }

    private void ShowParticles()
    {
        if(particleObj != null)
        {
            particleObj.SetActive(true);
            ItemController.Instance.SimulateParticle(particleObj);
        }
    }

    public void ActivateObject()
    {
        // Functional items swap objectToHide out for objectToShow. Decorative items and tables
        // keep their object and switch it from the preview material to its constant one. Any other
        // type is left unchanged.
        switch (ItemId)
        {
            case ItemController.ItemType.Pot:
            case ItemController.ItemType.Furnace:
            case ItemController.ItemType.LeftItem:
            case ItemController.ItemType.RightItem:
                objectToShow.SetActive(true);
                objectToHide.SetActive(false);
                break;
            case ItemController.ItemType.Picture:
            case ItemController.ItemType.NextToDoor:
            case ItemController.ItemType.BigItem:
            case ItemController.ItemType.Other:
            case ItemController.ItemType.Table1:
            case ItemController.ItemType.Table2:
                objectToShow.GetComponent<MaterialChanger>().ChangeToConstMaterial();

                break;
        }
    }

    public void EnableFunctionality()
    {
        // Each type turns on a different gameplay effect. Picture and Other raise a shared
        // counter, so each such item adds one more; tables have no effect here.
        switch (ItemId)
        {
            case ItemController.ItemType.Pot:
                FranekController.Instance.EnableFastSoupFoodFromPot();
                break;
            case ItemController.ItemType.Furnace:
                FranekController.Instance.EnableFastFoodFromFurnace();
                break;
            case ItemController.ItemType.LeftItem:
                FindObjectOfType<DrinkHUDController>().EnableLeftDrinkBoost();
                break;
            case ItemController.ItemType.RightItem:
                FindObjectOfType<DrinkHUDController>().EnableRightDrinkBoost();
                break;
            case ItemController.ItemType.NextToDoor:
            case ItemController.ItemType.BigItem:
                GuestQueue.Instance.PopularityObjectActivated();
                break;
            case ItemController.ItemType.Picture:
            case ItemController.ItemType.Other:
                Gameplay.Instance.EnabledPatienceItems ++;
                break;
        }
    }

    public void DeactivateObject()
    {
        // Hides the bought object for every listed type, without showing objectToHide again or
        // undoing the effect from EnableFunctionality.
        switch (ItemId)
        {
            case ItemController.ItemType.Pot:
            case ItemController.ItemType.Furnace:
            case ItemController.ItemType.LeftItem:
            case ItemController.ItemType.RightItem:
            case ItemController.ItemType.Picture:
            case ItemController.ItemType.NextToDoor:
            case ItemController.ItemType.BigItem:
            case ItemController.ItemType.Other:
            case ItemController.ItemType.Table1:
            case ItemController.ItemType.Table2:
                objectToShow.SetActive(false);
                break;
        }
    }

    public void ToAlphaObject()
    {
        // Only decorative items and tables have a translucent preview; functional items keep
        // whatever objects the scene already shows.
        switch (ItemId)
        {
            case ItemController.ItemType.Picture:
            case ItemController.ItemType.NextToDoor:
            case ItemController.ItemType.BigItem:
            case ItemController.ItemType.Other:
            case ItemController.ItemType.Table1:
            case ItemController.ItemType.Table2:
                objectToShow.GetComponent<MaterialChanger>().ChangeToAlphaMaterial();
                break;
        }
    }

    private bool IfTutorialUiIsActiveChangeState()
    {
        // Outside the tutorial, every item passes. During the tutorial, only NextToDoor passes,
        // and only in the BuyItem step; passing also advances the tutorial to its next state, and
        // every other case is blocked.
        if(TutorialUI.IsActive)
        {
            TutorialUI tutorial = FindObjectOfType<TutorialUI>();
            if(tutorial != null && tutorial.GetTutorialState().Equals(TutorialUI.TutorialUIState.BuyItem) && ItemId.Equals(ItemController.ItemType.NextToDoor))
            {
                tutorial.ChangeState();
                return true;
            }
            else
                return false;
        }
        else
            return true;
        
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log(string.Format("Czy przedmiot {0} jest zakupiowny {1}", ItemId, ItemPurchased));
        // Hovering gives an unpurchased item the green outline, and leaving restores the white
        // one; a purchased item keeps its current outline.
        if (!ItemPurchased)
        {
            ChangeOutlineToGreen();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log(string.Format("Czy przedmiot {0} jest zakupiowny {1}", ItemId, ItemPurchased));
        if (!ItemPurchased)
        {
            ChangeOutlineToDefault();
        }
    }
}

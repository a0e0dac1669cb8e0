/*
 * Fills and opens a confirmation panel for buying an item upgrade. Show builds translation keys
 * from the item id and asks each TranslatedText to refresh. It then sets the price and chooses a
 * sprite from ReferenceController by item type, before making the panel visible. The "no" button
 * hides the panel again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoreUpgradesWindow : MonoBehaviour {
    public Text Name;
    public Text Description;
    public Text price;
    public Image image;
    public Button yes;
    public Button no;

    // Use this for initialization
    void Awake ()
    {
        // Only the "no" button is wired here; nothing in this class gives the "yes" button a
        // handler.
        no.onClick.AddListener(Hide);
       
	}
    
	

    public void Show(Item item)
    {

        // Any id whose name contains "Table", such as Table1 or Table2, shares one name key and
        // one description key.
        if (item.ItemId.ToString().Contains("Table"))
        {
            Name.GetComponent<TranslatedText>().textID = "upgradeTable";
            Description.GetComponent<TranslatedText>().textID = "TableDescription";
        }
        else
        {

            // Keys are built from the enum name, e.g. Pot gives "PotDescription" and "upgradePot".
            Description.GetComponent<TranslatedText>().textID = item.ItemId + "Description";
            Name.GetComponent<TranslatedText>().textID = "upgrade" + item.ItemId;

        }
        // Setting textID alone does not update the label; ChangeText is called to refresh it with
        // the new key.
        Name.GetComponent<TranslatedText>().ChangeText();
        Debug.Log(Name.text);
        Description.GetComponent<TranslatedText>().ChangeText();
        
        price.text = item.ItemPrice.ToString();

        // A type without a case here keeps whatever sprite the image showed last.
        switch (item.ItemId)
        {
            
            case ItemController.ItemType.Pot:
                image.sprite = ReferenceController.Instance.Pot;
                break;
            case ItemController.ItemType.Furnace:
                image.sprite = ReferenceController.Instance.Furnace;
                break;
            case ItemController.ItemType.LeftItem:
                image.sprite =ReferenceController.Instance.LeftDrink;
                break;
            case ItemController.ItemType.RightItem:
                image.sprite = ReferenceController.Instance.RightDrink;
                break;
            case ItemController.ItemType.BigItem:
                image.sprite = ReferenceController.Instance.BigItem;
                break;
            case ItemController.ItemType.Picture:
                image.sprite = ReferenceController.Instance.Pictures;
                break;
            case ItemController.ItemType.Other:
                image.sprite = ReferenceController.Instance.Other;
                break;
            case ItemController.ItemType.NextToDoor:
                image.sprite = ReferenceController.Instance.NextToDoor;
                break;
            case ItemController.ItemType.Door:
                image.sprite = ReferenceController.Instance.Door;
                break;
            case ItemController.ItemType.Table1:
                image.sprite = ReferenceController.Instance.Table;
                break;
            case ItemController.ItemType.Table2:
                image.sprite = ReferenceController.Instance.Table;
                break;
        }

        // Resizes the Image to the new sprite's pixel size, since sprites for different items can
        // differ in size.
        image.SetNativeSize();
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

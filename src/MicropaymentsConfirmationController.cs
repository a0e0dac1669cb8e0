using UnityEngine;

/// <summary>
/// Asks before buying a micropayment. Store products go through Purchaser, whose success path is
/// Purchaser.ProcessPurchase; NoAds and Prize are paid in coins through UserSettings directly.
/// After either, onMicroBought lets the buttons, spells and wallet refresh.
/// </summary>
public class MicropaymentsConfirmationController : MonoBehaviour
{
    public delegate void microBought();
    public static event microBought onMicroBought;

    [HideInInspector]
    public MicropaymentsButton.StoreItem item;

    public void ShowWindow()
    {
        gameObject.SetActive(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void ButtonYes()
    {
        Purchaser purchaser = FindObjectOfType<Purchaser>();
        switch (item)
        {
            case MicropaymentsButton.StoreItem.NoCooldown:
                purchaser.BuyNoCooldown();
                break;
            case MicropaymentsButton.StoreItem.Tier10k:
                purchaser.BuyPackage10000Gold();
                break;
            case MicropaymentsButton.StoreItem.Tier20k:
                purchaser.BuyPackage20000Gold();
                break;
            case MicropaymentsButton.StoreItem.Tier50k:
                purchaser.BuyPackage50000Gold();
                break;
            case MicropaymentsButton.StoreItem.NoAds:
            case MicropaymentsButton.StoreItem.Prize:
                UserSettings.Instance.BuyMicropayment(item);
                break;
        }

        if (onMicroBought != null)
        {
            onMicroBought();
        }
        HideWindow();
    }

    public void ButtonNo()
    {
        HideWindow();
    }
}

using System;
using UnityEngine;

/// <summary>
/// Asks before buying a micropayment. Store products go through Purchaser, whose success path is
/// Purchaser.ProcessPurchase; NoAds and Prize are paid in coins through UserSettings directly.
/// </summary>
public class MicropaymentsConfirmationController : MonoBehaviour
{
    public static event Action onMicroBought;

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
        switch (item)
        {
            case MicropaymentsButton.StoreItem.NoCooldown:
            case MicropaymentsButton.StoreItem.Tier10k:
            case MicropaymentsButton.StoreItem.Tier20k:
            case MicropaymentsButton.StoreItem.Tier50k:
                BuyInStore();
                break;
            case MicropaymentsButton.StoreItem.NoAds:
            case MicropaymentsButton.StoreItem.Prize:
                UserSettings.Instance.BuyMicropayment(item);
                if (IsOwned(item) && onMicroBought != null)
                {
                    onMicroBought();
                }
                break;
        }

        HideWindow();
    }

    public void ButtonNo()
    {
        HideWindow();
    }

    private void BuyInStore()
    {
        Purchaser purchaser = FindObjectOfType<Purchaser>();
        if (purchaser == null)
        {
            Debug.Log("No Purchaser in the scene: " + item);
            return;
        }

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
        }
    }

    private static bool IsOwned(MicropaymentsButton.StoreItem storeItem)
    {
        if (storeItem == MicropaymentsButton.StoreItem.NoAds)
        {
            return UserSettings.Instance.NoAds;
        }
        if (storeItem == MicropaymentsButton.StoreItem.Prize)
        {
            return UserSettings.Instance.AllPrizes;
        }
        return false;
    }
}

/*
 * Drives one shop button for a single store item. On click it hands the item to a confirmation
 * window, and once the player owns a one-time item the button greys itself out. Prices come from
 * Purchaser when the button starts. The static onMicroBought event re-runs the ownership check
 * whenever the confirmation controller raises it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MicropaymentsButton : MonoBehaviour {

    public enum StoreItem
    {
        None,
        Tier10k,
        Tier20k, 
        Tier50k, 
        NoAds,
        Prize,
        NoCooldown
    }


    public StoreItem item;
    public MicropaymentsConfirmationController ConfirmationWindow;

    public Text price;

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from holding a
        // disabled or destroyed button.
        MicropaymentsConfirmationController.onMicroBought += CheckStore;
    }

    void OnDisable()
    {
        MicropaymentsConfirmationController.onMicroBought -= CheckStore;
    }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => {
            Buy();
        });
    }

    void Start()
    {
        // Only the four store-backed items get a price. None, NoAds and Prize keep the label's
        // existing text, and GetPrice returns N/A until the store is initialized.
        switch (item)
        {
            case StoreItem.NoCooldown:
                price.text = Purchaser.GetPrice(Purchaser.kProductIDNoCooldownOnSpells);
                break;
            case StoreItem.Tier10k:
                price.text = Purchaser.GetPrice(Purchaser.kProductIDpackage1);
                break;
            case StoreItem.Tier20k:
                price.text = Purchaser.GetPrice(Purchaser.kProductIDpackage2);
                break;
            case StoreItem.Tier50k:
                price.text = Purchaser.GetPrice(Purchaser.kProductIDpackage3);
                break;
        }

        CheckStore();       
    }

    public void Buy()
    {
        if(Gameplay.Instance != null)
        {
            Gameplay.Instance.PlayClickSound();
        }

        // The purchase goes through the confirmation window; with none assigned, a click only
        // plays the sound.
        if (ConfirmationWindow != null)
        {
            ConfirmationWindow.item = item;
            ConfirmationWindow.ShowWindow();
        }
    }

    /// <summary>
    /// Only NoCooldown, Prize and NoAds get disabled, each when its UserSettings flag is set, so
    /// the gold tiers stay clickable. Nothing here re-enables a button, and only direct children
    /// are greyed.
    /// </summary>
    void CheckStore()
    {
        if (item.Equals(StoreItem.NoCooldown) && UserSettings.Instance.NoCooldown)
        {
            DeactivateButton();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);

                ChangeColorToDeactivate(child);
                ChangeTextToDeactivate(child);
            }
        }

        if (item.Equals(StoreItem.Prize) && UserSettings.Instance.AllPrizes)
        {
            DeactivateButton();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);

                ChangeColorToDeactivate(child);
                ChangeTextToDeactivate(child);
            }
        }

        if (item.Equals(StoreItem.NoAds) && UserSettings.Instance.NoAds)
        {
            DeactivateButton();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);

                ChangeColorToDeactivate(child);
                ChangeTextToDeactivate(child);
            }
        }
    }

    void DeactivateButton()
    {
        GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Image children turn grey at 0.62 alpha. Text children do the same, except the one named
    /// Description, which keeps its colour and gets new text instead.
    /// </summary>
    void ChangeColorToDeactivate(Transform child)
    {
        Image image = child.GetComponent<Image>();
        Text text = child.GetComponent<Text>();

        if(image != null)
        {
            image.color = new Color(0.36f, 0.39f, 0.39f, 0.62f);
        }

        if(text != null)
        {
            if (!child.name.Equals("Description"))
            {
                text.color = new Color(0.39f, 0.39f, 0.39f, 0.62f);
            }

            Debug.Log(text.color);
        }
    }

    void ChangeTextToDeactivate(Transform child)
    {
        // Swaps the translation key to youHaveIt, then calls ChangeText to apply it.
        if (child.name.Equals("Description")) {

            TranslatedText trText = child.GetComponent<TranslatedText>();
            if(trText != null)
            {
                trText.textID = "youHaveIt";
                trText.ChangeText();
            }
        }
    }
}

/*
 * Runs one buyable boost button in the shop. On start it sets the boost's sprite, writes the price
 * and translated label into its children, and makes a click open the shared confirmation window.
 * While enabled it rechecks whether the button can be clicked whenever money changes or the play
 * button is pressed. It hands itself to the confirmation window so the purchase can refer back to
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostButton : MonoBehaviour {

    public GameObject ConfirmationWindow;
    public enum BoostType {None, Tips, Guard, FastFood, Patience, Popularity, HappyMeal}
    public BoostType TypeOfBoost;
    public int Price;
    public string BoostName;
    
    private void OnEnable()
    {
        // Subscribing and then checking at once makes the button correct from its first frame. The
        // matching unsubscribes in OnDisable stop the static events from reaching a disabled
        // button.
        UserSettings.onMoneyChange += CheckMoneyAndEnable;
        PlayButton.onPlayButtonClick += CheckMoneyAndEnable;
        CheckMoneyAndEnable();
    }

    private void OnDisable()
    {
        UserSettings.onMoneyChange -= CheckMoneyAndEnable;
        PlayButton.onPlayButtonClick -= CheckMoneyAndEnable;
    }

    // Use this for initialization
    void Start () {
        gameObject.GetComponent<Image>().sprite = TextureManager.Instance.GetSpriteForBoost(TypeOfBoost);
        SetPriceAndLabel();

        GetComponent<Button>().onClick.AddListener(() => { OpenConfirmationWindow(); });
	}

    private void SetPriceAndLabel()
    {
        foreach(Transform tr in gameObject.transform)
        {
            if(tr.gameObject.name == "Price")
            {
                tr.gameObject.GetComponent<Text>().text = Price.ToString();
            }
            else if(tr.gameObject.name == "Label")
            {
                tr.gameObject.GetComponent<TranslatedText>().ChangeText();
                // BoostName is read from the label only after ChangeText has set the translated
                // text, so the confirmation window shows the localized name.
                BoostName = tr.gameObject.GetComponent<Text>().text;
            }
        }
    }

    public void CheckMoneyAndEnable()
    {
        // The button can be clicked only when both singletons and the enabled-boost holder exist,
        // Money is at least Price, and this boost type is not already active. If any of these
        // fails, the button is turned off.
        if (UserSettings.Instance != null && Gameplay.Instance != null && Gameplay.Instance.EnabledBoost != null && UserSettings.Instance.Money >= Price && !Gameplay.Instance.IsBoostAlreadyEnabled(TypeOfBoost))
            GetComponent<Button>().interactable = true;
        else
            GetComponent<Button>().interactable = false;
    }

    public void OpenConfirmationWindow()
    {
        Gameplay.Instance.PlayClickSound();

        // Clicking a boost that is already active only plays the click sound and opens nothing.
        if(Gameplay.Instance.IsBoostAlreadyEnabled(TypeOfBoost))
        {
            return;
        }

        ConfirmationWindow.SetActive(true);
        ConfirmationWindow.GetComponent<ConfirmationWindow>().BoostNameText.text = "\"" + BoostName + "\"";
        ConfirmationWindow.GetComponent<ConfirmationWindow>().SenderBoostButton = this;
    }

    public void HideWindow()
    {
        ConfirmationWindow.SetActive(false);
    }
}

/*
 * Confirms buying the boost of SenderBoostButton. With enough money it charges the price, counts
 * an achievement, raises onBoughtBoost and disables that button, then closes and redraws the boost
 * icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationWindow : MonoBehaviour
{

    public BoostButton SenderBoostButton;
    public Text BoostNameText;

    public delegate void BuyBoostDel(BoostButton.BoostType boostType);
    /// <summary>
    /// Static, so listeners hear purchases from any instance; null without subscribers, hence the
    /// check before raising it.
    /// </summary>
    public static event BuyBoostDel onBoughtBoost;

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BuyBoost()
    {
        Gameplay.Instance.PlayClickSound();

        DebugHelper.Log(SenderBoostButton != null ? SenderBoostButton.BoostName : null);

        if (SenderBoostButton != null)
        {
            if (UserSettings.Instance.Money >= SenderBoostButton.Price)
            {
                UserSettings.Instance.SubtractMoney(SenderBoostButton.Price);
                AchievementsController.Instance.AddAchievementOccurence("UseBoostXTimes");

                if (onBoughtBoost != null)
                {
                    onBoughtBoost(SenderBoostButton.TypeOfBoost);
                }
                SenderBoostButton.GetComponent<Button>().interactable = false;
            }

            // Closes even when money was short; with no sender nothing happens.
            HideWindow();
        }
    }

    public void HideWindow()
    {
        GameObject boostGameObject = GameObject.Find("Boosts");

        int count = Gameplay.Instance.EnabledBoost.Count;
        for (int i = 0; i < count; i++)
        {
            // Needs at least as many Boosts children as enabled boosts; child i gets the sprite
            // matching enabled boost i.
            Image image = boostGameObject.transform.GetChild(i).GetComponent<Image>();

            image.sprite = TextureManager.Instance.BoostSprites.Find(x => x.TypeOfBoost.Equals(Gameplay.Instance.EnabledBoost[i])).Sprt;
            image.enabled = true;
        }

        Gameplay.Instance.PlayClickSound();
        gameObject.SetActive(false);
    }
}

/*
 * Refreshes the money text at Start and on every UserSettings.onMoneyChange while enabled.
 * Instance finds the display lazily if Awake has not yet run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the saved wallet (UserSettings.Money) in the main menu.
/// </summary>
public class TotalMoneyController : MonoBehaviour
{
    private static TotalMoneyController _Instance;
    public static TotalMoneyController Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so this check also finds a replacement
            // in the scene.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TotalMoneyController>();
            }
            return _Instance;
        }
    }

    [SerializeField]
    private Text moneyText;

    void Awake()
    {
        _Instance = this;
    }

    void OnEnable()
    {
        UserSettings.onMoneyChange += RefreshData;
    }

    void OnDisable()
    {
        UserSettings.onMoneyChange -= RefreshData;
    }

    void Start()
    {
        RefreshData();
    }

    public void RefreshData()
    {
        moneyText.text = UserSettings.Instance.Money.ToString();
    }
}

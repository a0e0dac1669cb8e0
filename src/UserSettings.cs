/*
 * Keeps the player's persistent data in PlayerPrefs: coins, purchase flags, tutorial progress,
 * scores, play counts and the daily login streak. Most properties read or write PlayerPrefs
 * directly, so their values are not cached and any code sees the same data. The first instance
 * runs InitUserData in Awake to fill in missing keys and update the login streak, then wipes all
 * prefs if the stored build number differs from the built-in one; later instances destroy
 * themselves. Purchases go through BuyMicropayment and the money methods, which change Money,
 * raise onMoneyChange and feed achievement counters.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using Stores;


using UnityEngine;

/// <summary>
/// Przechowywanie ustawień użytkownika.
/// </summary>
public class UserSettings : MonoBehaviour
{
    #region Singleton

    /// <summary>
    /// Awake compares this with the stored BuildVersion, so changing the constant wipes the saved
    /// data of every install on its next start. A new install stores 0 in InitUserData, so it also
    /// takes the wipe path once.
    /// </summary>
    private static readonly int buildVersion = 2018;

    private static UserSettings _Instance;



    /// <summary>
    /// When not yet set, the instance is found with FindObjectOfType, which can return null if no
    /// UserSettings exists in the scene. InitUserData relies on this lookup, because Awake assigns
    /// _Instance only afterwards.
    /// </summary>
    public static UserSettings Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<UserSettings>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// InitUserData reads these debug switches only in a debug build: the first wipes all prefs,
    /// and the other two backdate LastOpened by one or two days to exercise the streak logic.
    /// </summary>
    public bool ResetAllUserData;

    public bool ResetLastOpenedToYesterday;

    public bool ResetLastOpenedToBeforeYesterday;

    void Awake()
    {
        // Only the first instance to wake initializes. The order matters: the version check must
        // run after the defaults exist and before this object becomes the instance.
        if (_Instance == null)
        {
            InitUserData();

            if (this.BuildVersion != buildVersion)
            {
                // Deleting everything also clears FirstTimePlayer and the tutorial flags, so the
                // player starts the tutorials over.
                PlayerPrefs.DeleteAll();
                if (Information.HasInformation("Level1"))
                {
                    Level level1 = new Level("Level1");
                    Information.Update("Level1", level1);
                }
                // This is written straight to PlayerPrefs, so unlike the Level1PlayedGames
                // property it records no achievement.
                PlayerPrefs.SetInt("Level1PlayedGames", 0);
                this.GameNumber = 0;
                this.BuildVersion = buildVersion;
            }

            _Instance = this;
        }
        else if (this != _Instance)
        {
            // Any further UserSettings object is removed, so only one instance handles the data.
            Destroy(gameObject);
        }
    }

    #endregion

    #region Zachowane preferencje gracza

    /// <summary>
    /// Liczba posiadanyć monet
    /// </summary>
    public int Money
    {
        get { return PlayerPrefs.GetInt("Money"); }
        // Every write, including those from AddMoney and SubtractMoney, is saved at once and
        // raises onMoneyChange; no range is enforced here.
        set
        {
            PlayerPrefs.SetInt("Money", value);
            PlayerPrefs.Save();
            if (onMoneyChange != null)
            {
                onMoneyChange();
            }
        }

    }

    /// <summary>
    /// Data ostatniego otwarcia.
    /// </summary>
    public DateTime LastOpened
    {
        get
        {
            // InitUserData stores an empty string for a new install, which reads as the current
            // time.
            if (PlayerPrefs.GetString("LastOpened") != string.Empty)
            {
                return Convert.ToDateTime(PlayerPrefs.GetString("LastOpened"), CultureInfo.InvariantCulture);
            }
            else
            {
                return System.DateTime.Now;
            }
        }

        set
        {
            PlayerPrefs.SetString("LastOpened", value.ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Kolejne dni (bez przerwy) z 
    /// </summary>
    public int DailyLogins { get { return PlayerPrefs.GetInt("DailyLogins"); } }

    /// <summary>
    /// Aktualny poziom (1-5) nagrody, którą można odebrać.
    /// </summary>
    public int PrizeLevel
    {
        get
        {
            // The level cycles from 1 to 5 with the streak: 7 logins give 2 and 10 give 5, while a
            // streak of 0 gives -1.
            if (DailyLogins > 0)
            {
                if (DailyLogins % 5 == 0)
                {
                    return 5;
                }
                else
                {
                    return DailyLogins % 5;
                }
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Czy gracz kupił pakiet wszystkich nagród.
    /// </summary>
    public bool AllPrizes
    {
        get
        {
            // Stored as 1 or 0, and any other stored value reads false. Only BuyMicropayment uses
            // the private setter. NoCooldown and NoAds below work the same way.
            if (PlayerPrefs.GetInt("AllPrizes") == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private set
        {
            if (value)
            {
                PlayerPrefs.SetInt("AllPrizes", 1);
            }
            else
            {
                PlayerPrefs.SetInt("AllPrizes", 0);
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Czy gracz kupił pakiet z zniesieniem cooldowna.
    /// </summary>
    public bool NoCooldown
    {
        get
        {
            if (PlayerPrefs.GetInt("NoCooldown") == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private set
        {
            if (value)
            {
                PlayerPrefs.SetInt("NoCooldown", 1);
            }
            else
            {
                PlayerPrefs.SetInt("NoCooldown", 0);
            }
            PlayerPrefs.Save();
        }
    }

    public bool FirstTimePlayer
    {
        get
        {
            // The flag is inverted: a missing key or 0 means a new player. Assigning any value,
            // true or false, stores 1, so the setter can only mark the player as returning. It
            // does not call Save, so the value persists on the next PlayerPrefs.Save.
            if (PlayerPrefs.GetInt("FirstTimePlayer") == 0)
                return true;
            else
                return false;
        }

        set
        {
            PlayerPrefs.SetInt("FirstTimePlayer", 1);
        }
    }

    /// <summary>
    /// InitUserData gives this same key a default of 0.
    /// </summary>
    string buildVersionKey = "buildVersion";
    public int BuildVersion
    {
        get
        {
            return PlayerPrefs.GetInt(buildVersionKey);
        }

        set
        {
            PlayerPrefs.SetInt(buildVersionKey, value);
        }
    }

    /// <summary>
    /// This value and the tutorial counters below read 0 until set, which TutorialPlayController
    /// treats as not done. Their setters log the value and do not call Save, leaving persistence to
    /// the next Save elsewhere.
    /// </summary>
    string gameNumberKey = "gameNumber";
    public int GameNumber
    {
        get
        {
            return PlayerPrefs.GetInt(gameNumberKey);
        }

        set
        {
            Debug.Log(value);
            PlayerPrefs.SetInt(gameNumberKey, value);
        }
    }

    string tutorialUINumber = "tutorialUINumber";
    public int UITutorial
    {
        get
        {
            return PlayerPrefs.GetInt(tutorialUINumber);
        }

        set
        {
            Debug.Log(value);
            PlayerPrefs.SetInt(tutorialUINumber, value);
        }
    }

    string basicTutorial = "basicTutorial";
    public int BasicTutorial
    {
        get
        {
            return PlayerPrefs.GetInt(basicTutorial);
        }

        set
        {
            Debug.Log(value);
            PlayerPrefs.SetInt(basicTutorial, value);
        }
    }

    string vampireTutorial = "vampireTutorial";
    public int VampireTutorial
    {
        get
        {
            return PlayerPrefs.GetInt(vampireTutorial);
        }

        set
        {
            Debug.Log(value);
            PlayerPrefs.SetInt(vampireTutorial, value);
        }
    }

    string lunaticTutorial = "lunaticTutorial";
    public int LunaticTutorial
    {
        get
        {
            return PlayerPrefs.GetInt(lunaticTutorial);
        }

        set
        {
            Debug.Log(value);
            PlayerPrefs.SetInt(lunaticTutorial, value);
        }
    }

    /// <summary>
    /// Czy gracz kupił pakiet bez reklam.
    /// </summary>
    public bool NoAds
    {
        get
        {
            if (PlayerPrefs.GetInt("NoAds") == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private set
        {
            if (value)
            {
                PlayerPrefs.SetInt("NoAds", 1);
            }
            else
            {
                PlayerPrefs.SetInt("NoAds", 0);
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Czy pokazać do odebrania nagrody dnia.
    /// </summary>
    public bool ShowPrize { get; private set; }

    public delegate void newMoneyChange();

    /// <summary>
    /// Raised after each Money write; being static, it needs no instance to subscribe.
    /// </summary>
    public static event newMoneyChange onMoneyChange;

    /// <summary>
    /// Returns an empty list when nothing is stored under the key, so a missing key still yields a
    /// list.
    /// </summary>
    public static List<SpellItem> GetSpellItems(string KEY)
    {
        if (Information.HasInformation(KEY))
        {
            return Information.Load<List<SpellItem>>(KEY);
        }
        else
        {
            return new List<SpellItem>();
        }
    }

    public static void SaveSpellInformation(string KEY, List<SpellItem> spellsList)
    {
        Information.Update(KEY, spellsList);
    }

    #endregion

    #region Kasowanie pamięci preferencji
    /// <summary>
    /// Jeżeli nie istnieją w PlayerPrefs zdefiniuj je
    /// </summary>
    private void InitUserData()
    {
        // The debug switches run first, so a backdated LastOpened feeds the streak check below. If
        // both backdate switches are on, the two-day one wins because it is written last.
        if (Debug.isDebugBuild)
        {
            if (ResetAllUserData)
            {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.Save();
            }

            if (ResetLastOpenedToYesterday)
            {
                PlayerPrefs.SetString("LastOpened", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            }

            if (ResetLastOpenedToBeforeYesterday)
            {
                PlayerPrefs.SetString("LastOpened", DateTime.Now.AddDays(-2).ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            }
        }

        // Each call writes only a missing key, so existing progress is kept; a new install gets
        // zeros and an empty LastOpened.
        PrefsInitInt("Money");
        PrefsInitInt("KettleGameBestScore");
        PrefsInitInt("KettlePlayedGames", 0);
        PrefsInitInt("MemoGameBestScore");
        PrefsInitInt("MemoPlayedGames", 0);
        PrefsInitString("LastOpened");
        PrefsInitInt("DailyLogins", 0);
        PrefsInitInt("NoAds", 0);
        PrefsInitInt("NoCooldown", 0);
        PrefsInitInt("AllPrizes", 0);

        PrefsInitInt("Level1PlayedGames", 0);
        PrefsInitInt("Level2PlayedGames", 0);
        PrefsInitInt("Level3PlayedGames", 0);
        PrefsInitInt("Level4PlayedGames", 0);

        PrefsInitInt("buildVersion", 0);

        PrefsInitList("SpellItems", new List<SpellItem>());
        PlayerPrefs.Save();

        //daily prize
        {
            // A streak of 0, from a new install or a broken streak, restarts at 1 without offering
            // a prize.
            if (DailyLogins == 0)
            {
                PlayerPrefs.SetInt("DailyLogins", 1);
                PlayerPrefs.SetString("LastOpened", System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            }
            else
            {
                // Instance is still unset during Awake, so this access goes through
                // FindObjectOfType.
                DateTime compareDate = Instance.LastOpened;

                // If the app was last opened on the previous calendar day, the streak grows and
                // the prize is offered; for example 3 becomes 4, and PrizeLevel then gives 4. On
                // the same day nothing changes. Any older date resets the streak to 0, and the
                // next start restarts it at 1.
                if (System.DateTime.Now.AddDays(-1).Date == compareDate.Date)
                {

                    ShowPrize = true;
                    PlayerPrefs.SetInt("DailyLogins", DailyLogins + 1);
                }
                else if (System.DateTime.Now.Date == compareDate.Date)
                {

                    ShowPrize = false;
                }
                else
                {

                    ShowPrize = false;
                    PlayerPrefs.SetInt("DailyLogins", 0);
                }
                // The date is stored and read back in the invariant culture, so a change of the
                // device's language or region between two starts does not break it.
                PlayerPrefs.SetString("LastOpened", System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
                PlayerPrefs.Save();
            }
        }
        if (Debug.isDebugBuild)
        {
            DebugHelper.Log("[UserSettings] FirstTimePlayer: " + FirstTimePlayer);
            DebugHelper.Log("[UserSettings] DailyLogins: " + DailyLogins);
            DebugHelper.Log("[UserSettings] Money: " + Money);
            DebugHelper.Log("[UserSettings] KettleGameBestScore: " + KettleGameBestScore);
            DebugHelper.Log("[UserSettings] KettlePlayedGames: " + KettlePlayedGames);
            DebugHelper.Log("[UserSettings] MemoGameBestScore: " + MemoGameBestScore);
            DebugHelper.Log("[UserSettings] MemoPlayedGames: " + MemoPlayedGames);
            DebugHelper.Log("[UserSettings] LastOpened: " + LastOpened);
            DebugHelper.Log("[UserSettings] PrizeLevel: " + PrizeLevel);
            DebugHelper.Log("[UserSettings] ShowPrize: " + ShowPrize);
            DebugHelper.Log("[UserSettings] Level1PlayedGames: " + Level1PlayedGames);
            DebugHelper.Log("[UserSettings] Level2PlayedGames: " + Level2PlayedGames);
            DebugHelper.Log("[UserSettings] Level3PlayedGames: " + Level3PlayedGames);
            DebugHelper.Log("[UserSettings] Level4PlayedGames: " + Level4PlayedGames);
        }
    }

    /// <summary>
    /// The default is written only when the key is absent, so a stored value of any kind is left
    /// alone.
    /// </summary>
    private void PrefsInitInt(string key, int value = 0)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    private void PrefsInitString(string key, string value = "")
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, value);
        }
    }

    private void PrefsInitList<T>(string key, IList<T> list)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            // The list is serialized using its runtime type, and the empty namespace mapping keeps
            // the default xmlns declarations out of the stored XML string.
            XmlSerializer xsSubmit = new XmlSerializer(list.GetType());

            StringWriter textWriter = new StringWriter();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            xsSubmit.Serialize(textWriter, list, ns);
            PlayerPrefs.SetString(key, textWriter.ToString());

        }
    }
    #endregion

    #region Zakupy w aplikacji

    /// <summary>
    /// Przetwarza zakup w aplikacji (mikropłatność)
    /// </summary>
    /// <param name="item">Kupiony przedmiot</param>
    public void BuyMicropayment(MicropaymentsButton.StoreItem item)
    {
        Debug.Log("Kupuje micropayment:" + item);
        // The achievement is recorded on every call, before the switch, even when a coin-paid item
        // is refused for lack of money.
        AchievementsController.Instance.AddAchievementOccurence("BuyAnyMicropayment");
        switch (item)
        {
            case MicropaymentsButton.StoreItem.Tier10k:
                // Coin packs only add money, and AddMoney also passes the amount to the
                // CollectXMoney achievement.
                AddMoney(45000);
                break;
            case MicropaymentsButton.StoreItem.Tier20k:
                AddMoney(100000);
                break;
            case MicropaymentsButton.StoreItem.Tier50k:
                AddMoney(500000);
                break;
            case MicropaymentsButton.StoreItem.NoAds:
                // These three unlocks cost 45000 coins from Money. With fewer coins nothing
                // happens and nothing is reported. The flag is stored before the coins are taken,
                // and the subtraction raises onMoneyChange.
                if (Money >= 45000)
                {

                    NoAds = true;
                    SubtractMoney(45000);
                }
                break;
            case MicropaymentsButton.StoreItem.NoCooldown:
                if (Money >= 45000)
                {

                    NoCooldown = true;
                    SubtractMoney(45000);
                }
                break;

            case MicropaymentsButton.StoreItem.Prize:
                if (Money >= 45000)
                {
                    AllPrizes = true;
                    SubtractMoney(45000);
                }
                break;
        }
    }

    /// <summary>
    /// Subtracts the money.
    /// </summary>
    /// <param name="price">Price.</param>
    public void SubtractMoney(int price)
    {
        // There is no balance check here; BuyMicropayment checks before calling.
        Money -= price;
    }

    /// <summary>
    /// Adds the money.
    /// </summary>
    /// <param name="price">Price.</param>
    public void AddMoney(int price)
    {
        // The addition goes through the Money setter, so it saves and notifies before the
        // achievement counter is updated.
        Money += price;
        AchievementsController.Instance.AddAchievementOccurence("CollectXMoney", price);
    }

    #endregion

    #region Najlepsze wyniki

    /// <summary>
    /// The score and play-count setters save on every write. Nothing here compares a score with the
    /// old best, so callers decide when a score beats it.
    /// </summary>
    public int KettleGameBestScore
    {
        get { return PlayerPrefs.GetInt("KettleGameBestScore"); }
        set
        {
            PlayerPrefs.SetInt("KettleGameBestScore", value);
            PlayerPrefs.Save();
        }
    }

    public int KettlePlayedGames
    {
        get { return PlayerPrefs.GetInt("KettlePlayedGames"); }
        set
        {
            PlayerPrefs.SetInt("KettlePlayedGames", value);
            PlayerPrefs.Save();
        }
    }

    public int MemoGameBestScore
    {
        get { return PlayerPrefs.GetInt("MemoGameBestScore"); }
        set
        {
            PlayerPrefs.SetInt("MemoGameBestScore", value);
            PlayerPrefs.Save();
        }
    }

    public int MemoPlayedGames
    {
        get { return PlayerPrefs.GetInt("MemoPlayedGames"); }
        set
        {
            PlayerPrefs.SetInt("MemoPlayedGames", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Each assignment, including a reset to 0 by the tutorial, records one PlayLevel1XTimes
    /// occurrence when an achievement controller exists. The same holds for levels 2 to 4.
    /// </summary>
    public int Level1PlayedGames
    {
        get { return PlayerPrefs.GetInt("Level1PlayedGames"); }
        set
        {
            PlayerPrefs.SetInt("Level1PlayedGames", value);
            PlayerPrefs.Save();
            if (AchievementsController.Instance != null)
                AchievementsController.Instance.AddAchievementOccurence("PlayLevel1XTimes");
        }
    }

    public int Level2PlayedGames
    {
        get { return PlayerPrefs.GetInt("Level2PlayedGames"); }
        set
        {
            PlayerPrefs.SetInt("Level2PlayedGames", value);
            PlayerPrefs.Save();
            if (AchievementsController.Instance != null)
                AchievementsController.Instance.AddAchievementOccurence("PlayLevel2XTimes");
        }
    }

    public int Level3PlayedGames
    {
        get { return PlayerPrefs.GetInt("Level3PlayedGames"); }
        set
        {
            PlayerPrefs.SetInt("Level3PlayedGames", value);
            PlayerPrefs.Save();
            if (AchievementsController.Instance != null)
                AchievementsController.Instance.AddAchievementOccurence("PlayLevel3XTimes");
        }
    }

    public int Level4PlayedGames
    {
        get { return PlayerPrefs.GetInt("Level4PlayedGames"); }
        set
        {
            PlayerPrefs.SetInt("Level4PlayedGames", value);
            PlayerPrefs.Save();
            if (AchievementsController.Instance != null)
                AchievementsController.Instance.AddAchievementOccurence("PlayLevel4XTimes");
        }
    }
    #endregion

    /// <summary>
    /// Stored under UseSpellsXTimes. After each write, the matching achievement entry is asked to
    /// check its minimum value, provided both the controller and the entry exist.
    /// </summary>
    public int UseSpell10TimesPref
    {
        get { return PlayerPrefs.GetInt("UseSpellsXTimes"); }
        set
        {
            PlayerPrefs.SetInt("UseSpellsXTimes", value);
            PlayerPrefs.Save();
            if (AchievementsController.Instance != null)
            {
                var info = AchievementsController.Instance.GetAchievementInformation("UseSpellsXTimes");
                if (info != null)
                {
                    info.IsMeetsMinValue();
                }

            }

        }
    }
    /// <summary>
    /// Generic integer store for achievement counters. The key shares the PlayerPrefs namespace
    /// with every key above, so passing one of those keys overwrites it.
    /// </summary>
    public void ChangeAchievement(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }


    public int GetAchievementValue(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
}

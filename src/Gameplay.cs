/*
 * Runs one round of the game. Each frame a state delegate counts the round time down from the
 * current GuestQueue stage and shows it as mm:ss. It plays a warning sound once near ten seconds.
 * Once time is out, no guests remain on scene and GameOver is set, control passes to a game-over
 * state that records achievements, pauses the queue and opens the game-over window. Served guests
 * are paid through GetMoneyForClient, which keeps the round's money, tip and hotel totals, and
 * bought boosts are recorded and applied through EnableBoost. Time.timeScale stays at 0 until
 * StartGameMode begins the round, and TutorialPause can freeze it again.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Gameplay : MonoBehaviour
{

    private static Gameplay _Instance;
    /// <summary>
    /// Cached singleton. The getter falls back to a scene search when it is read before this
    /// component's Awake has run, and Awake destroys the GameObject of any second copy.
    /// </summary>
    public static Gameplay Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<Gameplay>();
            }
            return _Instance;
        }
    }

    // PROMOTION
    [HideInInspector] public GameObject ScaryOrder;


    // CLASSES
    private HUDWindow hudWindow;

    [SerializeField] private AudioClip clickSound;
    [SerializeField] private AudioClip wrongSound;
    [SerializeField] private AudioClip koniecRundy;

    // OTHERS
    private Text LblMoney;
    private Text TimeLeftText;
    public GameObject PrefabPointsOverlay;

    /// <summary>
    /// True while the money label shows the saved UserSettings balance rather than this round's
    /// earnings; MoneyToShowInLabel reads it.
    /// </summary>
    private bool shopMode;

    /// <summary>
    /// Set from outside. The playing state only moves to game over when this is true, the time is
    /// out and no guests are on scene.
    /// </summary>
    public bool GameOver;

    public float EnabledPatienceItems;

    // PRIVATES
    private float _TimeLeftCounter = 45f;
    /// <summary>
    /// _Money, _Tip and _Hotel are this round's totals and are filled only by GetMoneyForClient.
    /// _Money already includes the tips and the hotel share.
    /// </summary>
    private int _Money;
    private int _Tip;
    private int _Hotel;



    /// <summary>
    /// Each subscription is paired with a removal in OnDisable, so a disabled or destroyed Gameplay
    /// gets no more calls from these static events.
    /// </summary>
    private void OnEnable()
    {
        ConfirmationWindow.onBoughtBoost += BoostWasBought;
        DishWishController.onWrongClick += PlayWrongSound;
        QuasimodoMovement.onWrongClick += PlayWrongSound;
        global::ScaryOrder.onWrongClick += PlayWrongSound;
            QuasimodoActionController.onWrongClick += PlayWrongSound;
        UserSettings.onMoneyChange += RefreshHUD;
    }

    private void OnDisable()
    {
        QuasimodoActionController.onWrongClick -= PlayWrongSound;
        ConfirmationWindow.onBoughtBoost -= BoostWasBought;
        DishWishController.onWrongClick -= PlayWrongSound;
        QuasimodoMovement.onWrongClick -= PlayWrongSound;
        global::ScaryOrder.onWrongClick -= PlayWrongSound;
        UserSettings.onMoneyChange -= RefreshHUD;
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }

        // EnabledBoost is created in Awake, which runs before any Start in the scene, so boost
        // queries made from other components' Start find a list.
        EnabledBoost = new List<BoostButton.BoostType>();
        if (FindObjectOfType<ScaryOrder>() != null)
        {
            ScaryOrder = FindObjectOfType<ScaryOrder>().gameObject;
        }

        hudWindow = FindObjectOfType<HUDWindow>();
    }




    // ENCAPSULATION
    public int Money
    {
        get
        {
            return _Money;
        }
    }
    public int Tip
    {
        get
        {
            return _Tip;
        }
    }
    public int Hotel
    {
        get
        {
            return _Hotel;
        }
    }

    /// <summary>
    /// In shop mode the label shows the persistent UserSettings balance; during a round it shows
    /// only the money earned in this round.
    /// </summary>
    private int MoneyToShowInLabel
    {
        get
        {
            if (shopMode)
            {
                return UserSettings.Instance.Money;
            }
            else
            {
                return Gameplay.Instance.Money;
            }
        }
    }




    public List<BoostButton.BoostType> EnabledBoost { get; private set; }

    public bool TimeIsOver { get; private set; }




    #region TUTORIAL_FIRST

    /// <summary>
    /// True only while UserSettings.GameNumber is 0. SecondGame and ThirdGame match 1 and 2 the
    /// same way, and a negative number makes all three false.
    /// </summary>
    public bool FirstGame
    {
        get
        {
            if (UserSettings.Instance.GameNumber >= 0)
            {
                if (UserSettings.Instance.GameNumber == 0)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }

    public bool SecondGame
    {
        get
        {
            if (UserSettings.Instance.GameNumber >= 0)
            {
                if (UserSettings.Instance.GameNumber == 1)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }

    public bool ThirdGame
    {
        get
        {
            if (UserSettings.Instance.GameNumber >= 0)
            {
                if (UserSettings.Instance.GameNumber == 2)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
    }

    /// <summary>
    /// True only while UserSettings.UITutorial is 0.
    /// </summary>
    public bool EnableUITutorial
    {
        get
        {
            if (UserSettings.Instance.UITutorial == 0)
            {
                return true;
            }
            return false;
        }
    }

    #endregion

    private void Start()
    {
        // The labels come from ReferenceController, so Start relies on one being in the scene.
        TimeLeftText = ReferenceController.Instance.TimeLeftText;
        LblMoney = ReferenceController.Instance.LblMoney;

        // The HUD starts in shop mode, with time held until StartGameMode switches it to the round.
        ChangeMoneyLblToShopMode(true);
        ChangeTimeScale();
        RefreshHUD();

        // The countdown delegate is installed here, but while timeScale is 0 Time.deltaTime is 0,
        // so the counter does not move until StartGameMode restores time.
        currentGameState = GameStatePlaying;

        if (GuestQueue.Instance != null)
        {
            TimeIsOver = false;
            _TimeLeftCounter = GuestQueue.Instance.GetTimeForCurrentStage();
        }
    }

    private void Update()
    {
        // Escape pauses through the scene's HomeButton in every state, including after the round
        // has ended.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            FindObjectOfType<HomeButton>().PauseGame();
        }

        if (currentGameState != null)
        {
            // The delegate is GameStatePlaying, then GameStateGameOver for a single frame, then
            // null, after which nothing runs per frame.
            currentGameState();
        }
    }



    System.Action currentGameState;
    private float elapsedTime;



    private void GameStatePlaying()
    {
        elapsedTime += Time.deltaTime;

        // The counter stops as soon as TimeIsOver is set, so it ends in the range (-deltaTime, 0]
        // rather than running further negative.
        if (!TimeIsOver)
        {
            _TimeLeftCounter -= Time.deltaTime;
        }

        if (TimeLeftText != null)
        {
            // Minutes and seconds come from the rounded-up counter. For example, 75.3 becomes 76
            // and shows as 01:16, and a counter stopped at -0.02 rounds up to 0 and shows 00:00.
            TimeLeftText.text = (Mathf.CeilToInt(_TimeLeftCounter) / 60).ToString("D2") + ":" + (Mathf.CeilToInt(_TimeLeftCounter) % 60).ToString("D2");
        }

        // CeilToInt gives 10 on every frame with the counter in (9, 10], so the played flag is
        // what limits the sound to one play.
        if (Mathf.CeilToInt(_TimeLeftCounter) == 10)
        {
            OdliczanieKoncaRundySound();
        }

        if (_TimeLeftCounter <= 0)
        {
            TimeIsOver = true;
        }

        // Until all three conditions hold (time out, no guests on scene, GameOver set), the
        // playing state keeps running each frame.
        if (_TimeLeftCounter <= 0 && GuestQueue.Instance != null && GuestQueue.Instance.GuestsOnScene.Count == 0)
        {
            if (GameOver)
            {
                currentGameState = GameStateGameOver;
            }
        }
    }

    /// <summary>
    /// Records the night-mode and popularity achievements, stops GuestQueue spawning and clears the
    /// delegate, so this body runs only once.
    /// </summary>
    private void GameStateGameOver()
    {
        // NIGHT
        if(GameMode.Instance.NightMode)
        {
            AchievementsController.Instance.AddAchievementOccurence("NightModeXTimes");
        }

        // POPULARITY
        if (EnabledBoost.Exists(x => x.Equals(BoostButton.BoostType.Popularity)))
        {
            AchievementsController.Instance.AddAchievementOccurence("EndGameWithPopularity");
        }

        GuestQueue.Instance.PauseGame();
        GameOverWindow.Instance.ShowWindow();
        currentGameState = null;
    }

    #region PARAM_FUNCTIONS

    /// <summary>
    /// Called on UserSettings money changes, on boost purchases and after each payment. It does
    /// nothing until Start has fetched the label.
    /// </summary>
    public void RefreshHUD()
    {
        if (LblMoney != null)
        {
            LblMoney.text = MoneyToShowInLabel.ToString();
        }
    }

    // KASKA ZA ZAMOWIENIE
    public int GetMoneyForClient(DishWishController.MoodState moodState, bool fromHotel)
    {
        // Pays a served guest by mood and returns the amount earned. Happy pays 50 plus a tip,
        // Neutral 25 and Angry 10, and the base amount is also added to _Hotel when fromHotel is
        // true.
        switch (moodState)
        {
            case DishWishController.MoodState.Happy:
                _Money += 50;
                if (fromHotel)
                {
                    _Hotel += 50;
                }
                // Integer Random.Range excludes the upper bound, so the tip is 5 to 24, or 15 to
                // 72 with the Tips boost. For example, a roll of 10 with the boost adds 30 and the
                // method returns 80.
                int tip = Random.Range(5, 25);
                if (IsBoostAlreadyEnabled(BoostButton.BoostType.Tips))
                {
                    tip *= 3;
                }
                _Tip += tip;
                _Money += tip;
                RefreshHUD();
                AchievementsController.Instance.AddAchievementOccurence("CollectXMoneyInTips", tip);
                return 50 + tip;

            case DishWishController.MoodState.Neutral:
                _Money += 25;
                if (fromHotel)
                {
                    _Hotel += 25;
                }
                RefreshHUD();
                return 25;

            case DishWishController.MoodState.Angry:
                if (fromHotel)
                {
                    _Hotel += 10;
                }
                _Money += 10;
                RefreshHUD();
                return 10;
        }

        

        // Any other mood pays nothing and leaves the totals unchanged.
        return 0;
    }
    public void EnableBoost(BoostButton.BoostType typeOfBoost)
    {
        // A boost is listed at most once, but the switch below still applies its effect on every
        // call.
        if (!IsBoostAlreadyEnabled(typeOfBoost))
        {
            EnabledBoost.Add(typeOfBoost);
        }

        switch (typeOfBoost)
        {
            case BoostButton.BoostType.FastFood:
                FranekController.Instance.EnableFastFoodMode();
                break;
            case BoostButton.BoostType.Popularity:
                // Popularity sets GuestQueue's spawn interval to a fixed 2 seconds rather than
                // scaling the current one.
                GuestQueue.Instance.ChangeTimeToNextGuest(2f);
                break;
            default:
                break;
        }
    }
    public bool IsBoostAlreadyEnabled(BoostButton.BoostType typeOfBoost)
    {
        return EnabledBoost.Exists(x => x.Equals(typeOfBoost));
    }

    #endregion

    #region EVENTS

    /// <summary>
    /// This only sets the flag. RefreshHUD must follow for the label to change, as it does in Start
    /// and StartGameMode.
    /// </summary>
    public void ChangeMoneyLblToShopMode(bool isShopMode)
    {
        shopMode = isShopMode;
    }

    public void PlayClickSound()
    {
        GetComponent<SFXAudio>().PlaySound(clickSound);
    }
    void PlayWrongSound()
    {
        GetComponent<SFXAudio>().PlaySound(wrongSound);
    }

    void BoostWasBought(BoostButton.BoostType boostType)
    {
        RefreshHUD();
        EnableBoost(boostType);
    }

    #endregion

    #region TUTORIAL_POP-UPS

    /// <summary>
    /// Each tutorial step advances GameNumber to the next game. Level1PlayedGames moves only when
    /// it holds the count expected for that step, so a repeated call does not count twice.
    /// </summary>
    public void TutorialOneDeactivate()
    {
        UserSettings.Instance.GameNumber = 1;
        UserSettings.Instance.BasicTutorial = 1;

        if (UserSettings.Instance.Level1PlayedGames == 0)
        {
            UserSettings.Instance.Level1PlayedGames++;
        }
    }
    public void TutorialTwoDeactivate()
    {
        UserSettings.Instance.GameNumber = 2;
        UserSettings.Instance.VampireTutorial = 1;

        if (UserSettings.Instance.Level1PlayedGames == 1)
        {
            UserSettings.Instance.Level1PlayedGames++;
        }
    }
    public void TutorialThirdDeactivate()
    {
        UserSettings.Instance.GameNumber = 3;

        // Finishing the third tutorial raises the count from 2 to 4.
        if (UserSettings.Instance.Level1PlayedGames == 2)
        {
            UserSettings.Instance.Level1PlayedGames += 2;
        }

        UserSettings.Instance.FirstTimePlayer = true;
        UserSettings.Instance.LunaticTutorial = 1;

        // ACHIEVEMENTS
        AchievementsController.Instance.AddAchievementOccurence("EndTutorial");
    }

    #endregion

    /// <summary>
    /// This flag is never reset, so the countdown sound plays at most once for the lifetime of this
    /// component.
    /// </summary>
    bool played;

    void OdliczanieKoncaRundySound()
    {
        if (!played)
        {
            TimeLeftText.GetComponent<AudioSource>().PlayOneShot(koniecRundy);
            played = true;
        }
    }

    private bool isGameMode;

    /// <summary>
    /// Begins the actual round: it hides the SpellsButton if one is found, switches the label to
    /// round money, shows the power-ups and sets timeScale to 1.
    /// </summary>
    public void StartGameMode()
    {
        isGameMode = true;
        Debug.Log("START GAME MODE");

        var spellsButton = GameObject.Find("SpellsButton");
        if (spellsButton != null)
        {
            spellsButton.SetActive(false);
        }

        ChangeMoneyLblToShopMode(false);
        RefreshHUD();

        hudWindow.ShowPowerUps();

        RestoreTimeScale();
    }

    public void RestoreTimeScale()
    {
        Time.timeScale = 1;
        tutorialPause = false;
    }
    /// <summary>
    /// Resumes time only once StartGameMode has run and no tutorial pause is pending. Otherwise it
    /// pauses, which is what happens when Start calls it.
    /// </summary>
    public void ChangeTimeScale()
    {
        if (isGameMode && !tutorialPause)
        {
            RestoreTimeScale();
        }
        else
        {
            TimePause();
        }
    }
    /// <summary>
    /// Set by TutorialPause and cleared only by RestoreTimeScale, so ChangeTimeScale keeps time
    /// frozen while a tutorial pause is pending.
    /// </summary>
    private bool tutorialPause;
    public void TutorialPause()
    {
        tutorialPause = true;
        TimePause();
    }

    /// <summary>
    /// Unlike TutorialPause, this leaves tutorialPause untouched, so a later ChangeTimeScale can
    /// resume time.
    /// </summary>
    public void TimePause()
    {
        Time.timeScale = 0;
    }

}

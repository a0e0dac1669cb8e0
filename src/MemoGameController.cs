/*
 * Runs the memory card minigame as a scene singleton whose per-frame state is held in
 * CurrentGameState. StartGame, raised by StartMinigameButton, enters the playing state. That state
 * counts down 45 seconds and ends the round when time runs out, MemoTextureManager reports all
 * cards uncovered, or no moves remain. The game-over state runs once to disable the cards, show
 * the score, store the best score and award gold. Points and MovesLeft update their labels on
 * assignment, and PauseGame switches to a paused state that does nothing, which stops the timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MemoGameController : MonoBehaviour
{
    /// <summary>
    /// Gold per point: the label shows points times this, so 7 points show 35.
    /// </summary>
    private const int goldMultiplier = 5;

    public float TimeLeftCounter = 45;
    /// <summary>
    /// Starts at 40 in a fresh scene, while RestartGame sets 50.
    /// </summary>
    private int _MovesLeft = 40;

    private static MemoGameController _Instance;    

    public Text PointText;
    public Text TimeLeftText;
    public Text MovesLeftText;

    public Text ScoreText;
    public Text BestScoreText;
    public Text GoldText;

    //zmienne odpowiedzialne za Pauzę
    public Image PauseButtonImage;
    public Sprite PlaySprite;
    public Sprite PauseSprite;    

    public GameObject GameOver;
    public GameObject HomeButton;

    private int _Points;

    private Action CurrentGameState;

    private float elapsedTime = 0;

    private bool PlayMemo10TimesAchieved = false;

    [SerializeField]
    private AudioClip gameOver;

    /// <summary>
    /// Public flag that is true while paused, readable by other components.
    /// </summary>
    public bool gamePaused = false;

    public static MemoGameController Instance
    {
        get
        {
            // Finds the instance in the scene when none is stored yet.
            if (_Instance == null)
                _Instance = FindObjectOfType<MemoGameController>();
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
            _Instance = this;
        else
        {
            // Keeps the first instance and destroys the object of any later one.
            if (this != _Instance)
                Destroy(gameObject);
        }
    }

    public int Points
    {
        get { return _Points; }
        set
        {
            _Points = value;
            PointText.text = (Points*goldMultiplier).ToString();
        }
    }

    public int MovesLeft
    {
        get
        {
            return _MovesLeft;
        }

        set
        {
            _MovesLeft = value;
            // D5 pads to five digits, so 40 shows 00040.
            MovesLeftText.text = _MovesLeft.ToString("D5");
        }
    }

    private void OnEnable()
    {
        StartMinigameButton.onStartMinigame += StartGame;
    }

    private void OnDisable()
    {
        StartMinigameButton.onStartMinigame -= StartGame;
    }

    private void Start()
    {
        HomeButton.SetActive(true);
        GameOver.SetActive(false);
        // Writes the label directly, since the initial value is not assigned through the setter.
        MovesLeftText.text = _MovesLeft.ToString("D5");
    }

    public void StartGame()
    {
        CurrentGameState = GameStatePlaying;
    }

    private void Update()
    {
        if (CurrentGameState != null)
            CurrentGameState.Invoke();
    }

    /// <summary>
    /// Po ukończeniu rozgrywki można ją powtórzyć, restartuje aktualne dane
    /// </summary>
    public void RestartGame()
    {
        HomeButton.SetActive(true);
        TimeLeftCounter = 45;
        MovesLeft = 50;
        Points = 0;
        elapsedTime = 0;
        CurrentGameState = GameStatePlaying;        
        // Also resets the cards through MemoTextureManager and shows the pause button again.
        MemoTextureManager.Instance.RestartGame();
        GameOver.SetActive(false);
        PauseButtonImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Odpowiada za obecny stan gry
    /// </summary>
    private void GameStatePlaying()
    {
        elapsedTime += Time.deltaTime;
        TimeLeftCounter -= Time.deltaTime;
        // Rounds to whole seconds and pads to two digits, so 9.6 seconds shows 00:10.
        TimeLeftText.text = "00:" + Convert.ToInt32(TimeLeftCounter).ToString("D2");

        // Any of the three conditions ends the round; the game-over state runs on the next Update.
        if (TimeLeftCounter <= 0 || MemoTextureManager.Instance.UncoveredAllCards || MovesLeft <= 0)
        {
            CurrentGameState = GameStateGameOver;
        }
    }

    /// <summary>
    /// Jeżeli ukończono grę oraz czas się skończył lub kliknięto we wszystkie kawałki planszy
    /// </summary>
    private void GameStateGameOver()
    {
        HomeButton.SetActive(false);
        AudioSource source = GetComponent<AudioSource>();        
        // The clip plays only when an AudioSource is on this object.
        if (source != null)        
            source.PlayOneShot(gameOver);

        MemoTextureManager.Instance.DisableCards();
        GameOver.SetActive(true);
        PauseButtonImage.gameObject.SetActive(false);
        // Clearing the state makes this method run only once per round.
        CurrentGameState = null;
        ScoreText.text = Points.ToString();
        if (Points > UserSettings.Instance.MemoGameBestScore)
            UserSettings.Instance.MemoGameBestScore = Points;

        // Shows the stored best, which already includes this round's score.
        BestScoreText.text = UserSettings.Instance.MemoGameBestScore.ToString();
        // Awarded coins match the label: points times goldMultiplier.
        UserSettings.Instance.AddMoney(Points * goldMultiplier);

        LanguageController lang = FindObjectOfType<LanguageController>();
        // The label word comes from LanguageController, which must exist in the scene.
        GoldText.text = "+ " + (Points * goldMultiplier).ToString() + " " + lang.UpdateText("gold");

        CheckAchievements();        

        CurrentGameState = null;
    }

    private void CheckAchievements()
    {        
        // Counts one more played Memo game.
        AchievementsController.Instance.AddAchievementOccurence("PlayMemoXTimes");        
    }

    /// <summary>
    /// Aktualny stan gry, tego w danej chwili nie robimy
    /// </summary>
    private void GameStatePause()
    {
    }

    /// <summary>
    /// Zatrzymuje lub wznawia grę
    /// </summary>
    public void PauseGame()
    {
        if (CurrentGameState == GameStatePlaying)//PAUZA JEST AKTYWNA
        {
            PauseGameController.Instance.gameObject.SetActive(true);
            // GameStatePause has an empty body, so the timer and end checks stop while paused.
            CurrentGameState = GameStatePause;
            PauseButtonImage.sprite = PlaySprite;            
            gamePaused = true;
            return;
        }

        if (CurrentGameState == GameStatePause)//PAUZA NIEAKTYWNA
        {
            PauseGameController.Instance.gameObject.SetActive(false);
            gamePaused = false;            
            CurrentGameState = GameStatePlaying;
            PauseButtonImage.sprite = PauseSprite;
            return;
        }

        if (CurrentGameState == null)//CO NIEWIADOMO O AKTYWNOŚCI PAUZY
        {
            Debug.Log("current null" + PauseGameController.Instance.gameObject.name);
            // With no round active, only the pause panel is toggled.
            if (PauseGameController.Instance.gameObject.active)
            {
                PauseGameController.Instance.gameObject.SetActive(false);
                Debug.Log("current false");
                return;
            }
            PauseGameController.Instance.gameObject.SetActive(true);
            Debug.Log("current true");
            return;
        }
    }

    /// <summary>
    /// Od razu kończy grę
    /// </summary>
    public void GoToMainMenu()
    {
        LevelManager.ResetShowIntro();
        LoadMainMenu();
    }

    private void LoadMainMenu()
    {
        LevelManager.LoadLevel(LevelManager.MainMenu);
    }
}

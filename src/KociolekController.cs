/*
 * Runs the cauldron catching minigame as a scene singleton whose per-frame state is held in
 * CurrentGameState. StartMiniGame, raised by StartMinigameButton, switches to the playing state,
 * where a countdown runs and CreateNewItems lets the spawner work; objects entering this trigger
 * are scored by type. A finished timer, a caught bomb or a food item reaching the fire raises
 * onGameOverState so the spawner clears its items. The game-over state then runs once to store the
 * best score, money and play count. PauseGame toggles between playing and a paused state by saving
 * and zeroing Speed.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KociolekController : MonoBehaviour
{
    /// <summary>
    /// Falling speed read by every JedzenieController each frame; it rises on each caught food and
    /// is zeroed during pause.
    /// </summary>
    public float Speed = 2f;

    public float LevelUp = .5f;

    /// <summary>
    /// Seconds the spawner waits between objects; it shrinks as food is caught but not below 0.2.
    /// </summary>
    public float FoodInitTimeout = 1f;

    public float TimeLeftCounter = 45;

    private static KociolekController _Instance;

    private int _points;

    public Text TimeLeftText;
    public GameObject GameOver;
    public GameObject HomeButton;
    private CursorVisible cursorVisible;

    public GameObject MinusPoints;

    public GameObject UICamera;

    public PauseGameController pauseGameController;

    private Dragable dragable;

    /// <summary>
    /// Method run every frame by Update; null means no round is active, either before start or
    /// after game over.
    /// </summary>
    private Action CurrentGameState;

    private float elapsedTime = 0;

    /// <summary>
    /// Holds Speed while paused so resuming can restore it.
    /// </summary>
    private float speedCopy = 0;

    private bool KettleGame100PointsAchieved = false, PlayKettle10TimesAchieved = false;

    #region audio clips
    [SerializeField]
    private AudioClip plusk1;

    [SerializeField]
    private AudioClip plusk2;

    [SerializeField]
    private AudioClip wybuch;

    [SerializeField]
    private AudioClip wrongItem;

    [SerializeField]
    private AudioClip koniecRundy;

    [SerializeField]
    private AudioClip niezlapany;
    #endregion

    #region AUDIO SOURCE

    private SFXAudio audioSource;

    #endregion
    public delegate void onStateChanged(int points);

    /// <summary>
    /// Raised with the final points when a round ends; FabrykaJedzeniaController destroys spawned
    /// objects when it fires.
    /// </summary>
    public static event onStateChanged onGameOverState;

    /// <summary>
    /// Raised with the new value on every Points assignment.
    /// </summary>
    public static event onStateChanged pointsChange;

    /// <summary>
    /// Caught-food counter; it is reset as soon as it reaches 1, so the speed step applies on every
    /// catch.
    /// </summary>
    private int afterDropIn = 0;

    public static KociolekController Instance
    {
        get
        {
            // Falls back to a scene search when Awake has not run yet or the stored instance is
            // gone.
            if (_Instance == null)
                _Instance = FindObjectOfType<KociolekController>();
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

    public int Points //punkty zdobyte przez gracza
    {
        get { return _points; }
        set
        {
            _points = value;

            if (pointsChange != null)
                pointsChange.Invoke(Points);
        }
    }

    public bool CreateNewItems { get; private set; } //czy pojawiają się nowe obiekty      

    private void OnEnable()
    {
        StartMinigameButton.onStartMinigame += StartMiniGame;
    }

    private void OnDisable()
    {
        StartMinigameButton.onStartMinigame -= StartMiniGame;
    }

    private void Start()
    {        
        cursorVisible = FindObjectOfType<CursorVisible>();
        dragable = gameObject.GetComponent<Dragable>();
        // The cursor stays visible and the flag stays set until a round starts.
        cursorVisible.ShowCursor();
        cursorVisible.BlockHidingCursor(true);

        GameOver.SetActive(false);
        audioSource = GetComponent<SFXAudio>();
    }

    public void StartMiniGame()
    {
        cursorVisible.HideCursor();

        Cursor.visible = false;
        // Locks and hides the cursor for the round; GameStatePlaying also hides it every frame.
        Cursor.lockState = CursorLockMode.Locked;

        CurrentGameState = GameStatePlaying;
        CreateNewItems = true;
    }

    /// <summary>
    /// Aktualizuje aktualny stan gracza CurrentGameState
    /// </summary>
    private void Update()
    {
        if (CurrentGameState != null)
            CurrentGameState.Invoke();
        // Escape pauses or resumes through the same toggle as the on-screen control.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame();
        }
    }

    /// <summary>
    /// Restartuje grę przy użyciu przycisku PLAY AGAIN
    /// </summary>
    public void RestartGame()
    {
        cursorVisible.BlockHidingCursor(false);
        dragable.Active = true;
        // These restart values are set in code, so a restarted round starts at Speed 0.5 with
        // LevelUp 0.1 whatever the field initializers hold.
        TimeLeftCounter = 45;
        FoodInitTimeout = 1f;
        LevelUp = .1f;
        Speed = .5f;
        Points = 0;
        elapsedTime = 0;
        speedCopy = 0;
        CurrentGameState = GameStatePlaying;
        CreateNewItems = true;
        GameOver.SetActive(false);
        // Re-enables the trigger collider that game over turned off, so catches count again.
        GetComponent<BoxCollider>().enabled = true;
        afterDropIn = 0;
    }

    /// <summary>
    /// W tym stadium gracz może łapać spadającie rzeczy
    /// </summary>
    private void GameStatePlaying()
    {
        Cursor.visible = false;
        elapsedTime += Time.deltaTime;
        TimeLeftCounter -= Time.deltaTime;
        // Convert.ToInt32 rounds to the nearest whole second and D2 pads it, so 12.6 seconds shows
        // 00:13 and 4.2 shows 00:04.
        TimeLeftText.text = "00:" + Convert.ToInt32(TimeLeftCounter).ToString("D2");

        if (TimeLeftCounter <= 0)
        {
            // Raises onGameOverState first so the spawner clears falling objects, then stops
            // spawning; the game-over state runs on the next Update.
            DestroyAllFoodItems();
            CreateNewItems = false;
            CurrentGameState = GameStateGameOver;
        }
    }

    /// <summary>
    /// Gdy gra się zkończyła to nie można złapać nic
    /// </summary>
    private void GameStateGameOver()
    {
        // Runs only once, because it clears CurrentGameState, so the saving steps below are not
        // repeated each frame.
        Cursor.lockState = CursorLockMode.None;
        cursorVisible.ShowCursor();
        cursorVisible.BlockHidingCursor(true);
        dragable.Active = false;
        GameOver.SetActive(true);
        CurrentGameState = null;
        if (Points > UserSettings.Instance.KettleGameBestScore)
            UserSettings.Instance.KettleGameBestScore = Points;

        // Each point is added as one unit of money.
        UserSettings.Instance.AddMoney(Points);
        // Turns off the trigger so objects still arriving are not scored.
        GetComponent<BoxCollider>().enabled = false;

        UserSettings.Instance.KettlePlayedGames += 1;

        CheckAchivements();        

        CurrentGameState = null;
    }

    private void CheckAchivements()
    {        
        // Reports the round's points and one more Kettle game to the achievement tracker.
        AchievementsController.Instance.ChangeAchievementOccurence("KettleGameXPoints", Points);        
        AchievementsController.Instance.AddAchievementOccurence("PlayKettleXTimes");       
    }

    /// <summary>
    /// Wstrzymuje obecną wartości gry i zatrzymuje czas
    /// </summary>
    public void PauseGame()
    {
        // Pausing saves Speed and zeroes it, which freezes every falling object because each reads
        // Speed every frame; spawning and dragging stop too.
        if (CurrentGameState == GameStatePlaying)
        {
            pauseGameController.gameObject.SetActive(true);
            CreateNewItems = false;
            
            speedCopy = Speed;
            Speed = 0;
            CurrentGameState = GameStatePause;
            dragable.Active = false;            
            return;
        }

        // Resuming relocks the cursor and restores the saved Speed.
        if (CurrentGameState == GameStatePause)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            pauseGameController.gameObject.SetActive(false);
            dragable.Active = true;
            CreateNewItems = true;

            Speed = speedCopy;
            speedCopy = 0;
            CurrentGameState = GameStatePlaying;
            return;
        }

        // With no active round, only the pause panel's visibility is toggled.
        if (CurrentGameState == null)
        {
            if (pauseGameController.gameObject.activeInHierarchy)
            {
                PauseGameController.Instance.gameObject.SetActive(false);
                return;
            }
            pauseGameController.gameObject.SetActive(true);
            return;
        }
    }

    /// <summary>
    /// Przyrwane wartości podczas pauzy
    /// </summary>
    private void GameStatePause()
    {
        // Runs each paused frame to keep the cursor visible.
        cursorVisible.ShowCursor();
        cursorVisible.BlockHidingCursor(false);
    }

    /// <summary>
    /// Gdy cokolwiek dostanie się do naczynia
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Objects entering outside the playing state, including during pause or after game over,
        // are ignored.
        if (CurrentGameState == GameStatePlaying)
            ObjectDropIn(other);
    }

    /// <summary>
    /// Sprawdza co spadło i wykonuje dané akcje
    /// </summary>
    private void ObjectDropIn(Collider other)
    {
        JedzenieController item = other.GetComponent<JedzenieController>();
        // Colliders without JedzenieController are ignored and not destroyed here.
        if (item != null)
        {
            if (item.TypeOfFoodItem == JedzenieController.FoodItemType.Food)
            {                               
                afterDropIn++;
                PlayPluskSound();
                AddPoint();                

                // For example, with Speed 0.5 and LevelUp 0.1, one caught food makes Speed 0.6.
                if (afterDropIn == 1)
                {
                    Speed += LevelUp;
                    afterDropIn = 0;                    
                }

                // Cuts the spawn wait by half of LevelUp only while the result stays at least 0.2;
                // with LevelUp 0.1 the wait goes 1, 0.95, 0.9 and on down to about 0.2.
                if (FoodInitTimeout - (LevelUp / 2) >= 0.2f)
                    FoodInitTimeout -= (LevelUp / 2);
            }

            if (item.TypeOfFoodItem == JedzenieController.FoodItemType.Bomb)
            {
                AchievementsController.Instance.AddAchievementOccurence("CatchTheBomb");
                PlayBUMSound();
                // A caught bomb ends the round the same way as a timeout: it clears the objects,
                // stops spawning and switches to game over.
                CreateNewItems = false;
                DestroyAllFoodItems();
                CurrentGameState = GameStateGameOver;
            }

            if (item.TypeOfFoodItem == JedzenieController.FoodItemType.Item)
            {
                PlayWrongItemSound();
                // Points never go below zero; the minus-point animation is moved to the cauldron
                // and played only when a point is taken.
                if (Points > 0)
                {
                    SubstrackPoint();
                    MinusPoints.GetComponent<RectTransform>().localPosition = transform.position;
                    MinusPoints.transform.GetChild(0).GetComponent<Animation>().Play();
                }
            }
            // Every object with JedzenieController is destroyed after it is scored.
            Destroy(other.gameObject);            
        }
    }

    /// <summary>
    /// Odejmuje jeden punkt
    /// </summary>
    private void SubstrackPoint()
    {
        Points--;
    }

    /// <summary>
    /// Dodaje punkty za poprawne prychwycenie przedmiotu
    /// </summary>
    private void AddPoint()
    {        
        Points++;        
    }

    /// <summary>
    /// Kiedy przedmiot nie został złapany to gra kończy się
    /// </summary>
    public void PlayerFailedToCatchFoodItem()
    {
		// Called by a food object touching the fire; it ends the round like a caught bomb.
		PlayFallInFireSound ();
        CreateNewItems = false;
        DestroyAllFoodItems();
        CurrentGameState = GameStateGameOver;
        PlayKoniecRundySound();
    }
    /// <summary>
    /// Niszczy wszystkie przedmioty
    /// </summary>
    private void DestroyAllFoodItems()
    {
        Debug.Log("ILE PUNKTÓW? " + Points);
        // Only raises the event; subscribers such as the spawner do the destroying.
        if (onGameOverState != null)
            onGameOverState.Invoke(Points);
        
    }

    /// <summary>
    /// Wraca do menu głownego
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

    public void GoToAchievments()
    {
        SceneManager.LoadScene(LevelManager.Achievements);
    }

    private GameObject lastGeneratedFood;
    public void SetLastGeneratedFood(GameObject f)
    {
        lastGeneratedFood = f;
    }

    public float GetLastGeneratedFoodYPos()
    {
        // Unity's null check is also true for a destroyed object, so once the last spawn is gone
        // this returns 0 and spawning is not blocked.
        if (lastGeneratedFood != null)
            return lastGeneratedFood.transform.position.y;

        return 0;
    }

    private void PlayPluskSound()//METODE W KOLEJNYCH 4 FUNKCJACH ODTWARZAJĄ WSKAZANY DŻWIĘK
    {        
        // Integer Range excludes the upper bound, so x is 0 or 1 and each splash clip is picked
        // about half the time.
        int x = Random.Range(0, 2);
        if (x == 0)
            audioSource.PlaySound(plusk1);
        else
            audioSource.PlaySound(plusk2);
    }

    private void PlayBUMSound()
    {
        audioSource.PlaySound(wybuch);
    }

    private void PlayKoniecRundySound()
    {
        audioSource.PlaySound(koniecRundy);
    }

    private void PlayWrongItemSound()
    {
        audioSource.PlaySound(wrongItem);
    }

    private void PlayFallInFireSound()
    {
        audioSource.PlaySound(niezlapany);
    }
}

/*
 * Shows the end-of-level results panel: a single kept instance stays hidden from Start until
 * ShowWindow is called. ShowWindow counts a played game for the current scene and pauses gameplay
 * through Gameplay. It fills the text fields from Gameplay's totals, picks the empty or full
 * chest, adds the money to UserSettings, turns off buttons on the other canvases, then shows
 * itself and plays its sound. While the window is active, Update keeps advancing the end-game
 * particle systems listed in ReferenceController.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Окно окончания игры.
/// </summary>
public class GameOverWindow : MonoBehaviour
{
    /// <summary>
    /// Set by Awake or by the first Instance lookup, and kept so that later lookups skip the scene
    /// search.
    /// </summary>
    private static GameOverWindow _Instance;

    public Text textMoney; //Заработанные деньги
    public Text textTip; //чаевые.
    public Text textDishes;
    public Text textHotel;
    public GameObject screwUp;
    public GameObject treasureFull;
    public GameObject treasureEmpty;

  

    public static GameOverWindow Instance
    {
        get
        {
            // A lookup made before Awake has run still finds the scene object instead of returning
            // null.
            if (_Instance == null) _Instance = FindObjectOfType<GameOverWindow>();
            return _Instance;
        }
    }


    void Awake()
    {
        // The first instance to wake becomes the singleton, and a second copy destroys its own
        // GameObject.
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Hides the window at startup. Update runs only while the object is active, so particles
        // are simulated only while the window is shown.
        gameObject.SetActive(false);
    }

    void Update()
    {
        Simulate();
    }

    /// <summary>
    /// Показать окно.
    /// </summary>
    public void ShowWindow()
    {
        // Only scenes named Level1 to Level4 raise a counter; any other scene name counts nothing.
        switch(Application.loadedLevelName)
        {
            
            case "Level1":
                UserSettings.Instance.Level1PlayedGames++;
                break;
            case "Level2":
                UserSettings.Instance.Level2PlayedGames++;
                break;
            case "Level3":
                UserSettings.Instance.Level3PlayedGames++;
                break;
            case "Level4":
                UserSettings.Instance.Level4PlayedGames++;
                break;

        }


        Gameplay.Instance.TimePause();
        if (textMoney != null)
        {
            // The dishes figure is what is left after tips and hotel income are taken off, e.g.
            // Money 120, Tip 20, Hotel 30 gives 70.
            textDishes.text = (Gameplay.Instance.Money - Gameplay.Instance.Tip - Gameplay.Instance.Hotel).ToString();
            textTip.text = Gameplay.Instance.Tip.ToString();
            textMoney.text = Gameplay.Instance.Money.ToString();
            textHotel.text = Gameplay.Instance.Hotel.ToString();


            // Zero earnings show the "Недаром" label with the closed chest; any other amount shows
            // the open chest.
            if (Gameplay.Instance.Money == 0)
            {
                ShowScrewUp();
            }
            else
            {
                HideScrewUp();
            }

            //Увеличение заработанных денег.
            UserSettings.Instance.AddMoney(Gameplay.Instance.Money);

            
            //Меняем UI
            SwitchUI(false);
        }

        gameObject.SetActive(true);

        PlaySound();
    }

    /// <summary>
    /// Показать надпись про слабый заработок - "Недаром".
    /// </summary>
    private void ShowScrewUp()
    {
        screwUp.SetActive(true); //Показываем "Недаром".
        treasureEmpty.SetActive(true); //Сундук закрыт.
        treasureFull.SetActive(false); //Сундук закрыт.
    }

    /// <summary>
    /// Убрать надпись про слабый заработок - "Недаром".
    /// </summary>
    private void HideScrewUp()
    {
        screwUp.SetActive(false); //убираем "Недаром".
        treasureEmpty.SetActive(false);
        treasureFull.SetActive(true); //Сундук открыт
    }

    public void LoadMainMenu()
    {
      
        Gameplay.Instance.PlayClickSound();
        LevelManager.ShowLevels = true;
        LevelManager.LoadLevel(LevelManager.MainMenu);
    }

    private void Simulate()
    {
        for (int i=0,n= ReferenceController.Instance.particleEndGameToSimulate.Count; i<n; i++)
        {
            // Steps each system by unscaled time, so the particles move regardless of
            // Time.timeScale, at 1/1.3 of real speed: about 0.0128 s per 60 fps frame. The true
            // argument includes child systems, and false continues the effect without restarting
            // it.
            ReferenceController.Instance.particleEndGameToSimulate[i].Simulate(Time.unscaledDeltaTime / 1.3f, true, false);
        }
    }

    private void SwitchUI(bool isUIEnabled)
    {
        
            Canvas[] allCanvases = FindObjectsOfType<Canvas>();
            foreach (Canvas canvas in allCanvases)
            {
                // The game-over and pause canvases are skipped so their own buttons stay usable.
                if (canvas.gameObject.name != "GameOverCanvas" && canvas.gameObject.name != "PauseGameWindowCanvas")
                {
                    // Only direct children are checked, so a Button nested deeper under a canvas
                    // keeps its state.
                    foreach (Transform child in canvas.gameObject.transform)
                    {
                        Button button = child.gameObject.GetComponent<Button>();
                        if (button != null)
                        {
                            button.interactable = isUIEnabled;
                        }
                    }
                }
            }
     }



    private void PlaySound()
    {
        SFXAudio sfxAudio = GetComponent<SFXAudio>();
        // Plays the clip of this object's AudioSource, but only if an SFXAudio component is also
        // attached.
        if (sfxAudio != null) sfxAudio.PlaySound(GetComponent<AudioSource>().clip);
    }


}

/*
 * Drives a pause window: the object hides itself at start and shows or hides by toggling its own
 * active state. Its button handlers play a click sound, then hand off to a HomeButton found in the
 * scene or to windows reached through ReferenceController. A static instance is kept, and later
 * copies destroy themselves in Awake.
 */
using UnityEngine;
using UnityEngine.UI;


public class PauseGameController : MonoBehaviour
{
    // Referencia a la instancia del script de manera global para
    // poder acceder a el desde cualquier script de manera mas 
    // rapida y tomar todos los valores publicos
    private static PauseGameController _Instance;
    public static PauseGameController Instance
    {
        get
        {
            // Falls back to a scene search when no instance has registered itself in Awake yet.
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<PauseGameController>();
            }
            return _Instance;
        }

    }

    [SerializeField]
    private AudioSource clickSound;




    void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            // Destroys the whole duplicate game object, so the first registered instance stays.
            Destroy(gameObject);
        }
    }
    void Start()
    {
        // Deactivating its own game object also stops this component's Update until ShowWindow
        // runs.
        HideWindow();
    }
    void Update()
    {
        
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
        
    }



    public void ButtonContinue()
    {
        HomeButton homeButton = FindObjectOfType<HomeButton>();
        // With no HomeButton in the scene, the button does nothing, not even the click sound.
        if (homeButton != null)
        {
            ClickSound();

            homeButton.PauseGame();
        }
    }
    public void ButtonExit()
    {
        HomeButton homeButton = FindObjectOfType<HomeButton>();
        if (homeButton != null)
        {
            ClickSound();

            homeButton.GoToMainMenu();
        }
    }
    public void ButtonOptions() 
    {
        ClickSound();

        ReferenceController.Instance.CanvasOptions.ShowWindow();
    }
    public void ButtonMoreMoney()
    {
        ClickSound();

        ReferenceController.Instance.CanvasNotEnoughCashCanvas.ShowWindow();

    }

    private void ClickSound()
    {
        clickSound.Play();
    }


}

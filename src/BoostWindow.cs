/*
 * Pre-game window that starts the game mode when the play button is pressed and plays a purchase
 * sound each time a boost is bought. It listens to the play button only in the first or second
 * game.
 */
using UnityEngine;

public class BoostWindow : CommonWindowController {

    private HUDWindow hudWindow;

    public AudioClip buyBoostSound;

    void OnEnable()
    {
        if(Gameplay.Instance.FirstGame || Gameplay.Instance.SecondGame)
        {
            PlayButton.onPlayButtonClick += StartGameMode;
        }

        ConfirmationWindow.onBoughtBoost += PlayBoostBuySound;
    }

    void OnDisable()
    {
        if (Gameplay.Instance.FirstGame || Gameplay.Instance.SecondGame)
        {
            PlayButton.onPlayButtonClick -= StartGameMode;
        }

        ConfirmationWindow.onBoughtBoost -= PlayBoostBuySound;
    }

    // Use this for initialization
    void Awake()
    {
        hudWindow = FindObjectOfType<HUDWindow>();
    }

	void Start () {
        if (HideOnStart)
            HideWindowWithoutTimeScale();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void StartGameMode()
    {
        Debug.Log("Niszcze boiekt");
        Gameplay.Instance.PlayClickSound();
        Gameplay.Instance.StartGameMode();

        // Starts the game mode first and then destroys the window, which triggers OnDisable and
        // removes both handlers.
        if (gameObject != null)
            Destroy(gameObject);
    }

    public void PlayBoostBuySound(BoostButton.BoostType boostType)
    {
        // The bought boost type is ignored; every purchase plays the same clip as a one-shot on
        // this object's AudioSource.
        GetComponent<AudioSource>().PlayOneShot(buyBoostSound);
    }
}

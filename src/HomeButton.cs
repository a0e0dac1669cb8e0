/*
 * Pause toggle and main-menu return for the in-game HUD. PauseGame uses GuestQueue's GamePaused
 * flag to choose between pausing and resuming. It raises the static gamePausedPropertyChanged
 * event with the new state.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour {
    public delegate void OnGamePausedPropertyChanged(bool paused);
    public static event OnGamePausedPropertyChanged gamePausedPropertyChanged;

    private float _TimeScale;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void PauseGame()
    {
        Gameplay.Instance.PlayClickSound();
        // When resuming, the time scale is restored, the queue continues, and the pause window
        // closes. Any options or not-enough-cash window that is found is also hidden, and only
        // then is the event raised with false.
        if (!GuestQueue.Instance.GamePaused)
        {
            Gameplay.Instance.TimePause();
            GuestQueue.Instance.PauseGame();
            PauseGameController.Instance.ShowWindow();
            if (gamePausedPropertyChanged != null)
                gamePausedPropertyChanged(true);
        }else
        {
            Gameplay.Instance.ChangeTimeScale();
            GuestQueue.Instance.ContinueGame();

            OptionWindowController ow = FindObjectOfType<OptionWindowController>();
            NotEnoughCashWIndowController nw = FindObjectOfType<NotEnoughCashWIndowController>();

            PauseGameController.Instance.HideWindow();

            if (ow != null)
                ow.HideWindow();
            if (nw != null)
                nw.HideWindow();

            if (gamePausedPropertyChanged != null)
                gamePausedPropertyChanged(false);
        }
    }

    public void GoToMainMenu()
    {
        LevelManager.ResetShowIntro();
        Gameplay.Instance.PlayClickSound();
        LoadMainMenu();
        // Sets the time scale back to 1 after asking for the menu load, so a paused game does not
        // carry a stopped clock into the menu.
        Time.timeScale = 1f;
    }

    private void LoadMainMenu()
    {
        LevelManager.LoadLevel(LevelManager.MainMenu);
    }
}

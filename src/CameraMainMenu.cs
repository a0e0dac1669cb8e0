using UnityEngine;

public class CameraMainMenu : MonoBehaviour {

    public Canvas MainMenuCanvas;


    // Use this for initialization
    void Awake () {
	
	}

    void Start()
    {
        // Null check lets the menu load even when no intro music object exists.
        if (MusicIntro.Instance != null)
        {
            MusicIntro.Instance.StopAudio();
        }

        // Restores normal speed in case the previous scene left time paused or scaled.
        Time.timeScale = 1;
        MainMenuCanvas.gameObject.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

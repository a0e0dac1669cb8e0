/*
 * Plays the intro music and keeps it running into later scenes. StopAudio and StopAudioFast set a
 * per-step volume decrease, which FixedUpdate applies until the volume reaches 0. Once the
 * "MainMenu" scene is active and this music has stopped, it starts MusicBackgroundMainMenu and
 * deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class MusicIntro : MonoBehaviour {

    private static MusicIntro _Instance;

    public static MusicIntro Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MusicIntro>();
            }
            return _Instance;
        }
    }

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            // A copy loaded with a later scene destroys itself, so the persisted instance keeps
            // playing.
            Destroy(this.gameObject);
        }
    }


	private bool FadeOutAudio;
    private AudioSource audioSource;

    private bool mainMenuMusicStarted;
    float volumeDecrease = 0.01f;

    void Start () {
        DontDestroyOnLoad(this.gameObject);
		audioSource = gameObject.GetComponent<AudioSource >();
	}

	void FixedUpdate(){
		if ( FadeOutAudio ) {
			// From volume 1, the 0.01 step takes 100 fixed updates to reach 0, and the fast 0.2
			// step takes 5.
			audioSource.volume -= volumeDecrease;

			if (audioSource.volume <= 0) {
				audioSource.Stop ();
				FadeOutAudio = false;
			}
		}

		if (!mainMenuMusicStarted)
        {
			if (SceneManager.GetActiveScene().name.Equals("MainMenu") 
					&& !audioSource.isPlaying && MusicBackgroundMainMenu.Instance != null )
            {

				if( !MusicBackgroundMainMenu.Instance.GetComponent<AudioSource>().isPlaying )
					MusicBackgroundMainMenu.Instance.GetComponent<AudioSource>().Play ();

				gameObject.SetActive (false);
				mainMenuMusicStarted = true;
			}
		}
	}

	public void PlayAudio(){
		volumeDecrease = 0.01f;
		audioSource.Play ();
	}

	public void StopAudio(){
		volumeDecrease = 0.01f;
		FadeOutAudio = true;
	}
    public void StopAudioFast()
    {
        volumeDecrease = 0.2f;
        FadeOutAudio = true;
    }
}

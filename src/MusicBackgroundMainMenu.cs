/*
 * Keeps one menu music player alive across scene loads and fades it out on request. A newer copy
 * normally takes over by destroying the old instance. If the active scene is not MemoGame,
 * KettleGame or MainMenu, the new copy destroys itself instead. The volume is a base of 0.1 scaled
 * by the shared music level. A fade lowers it in fixed steps until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicBackgroundMainMenu : MonoBehaviour
{
    private AudioSource audioSource;
    private float basicVolume;
    private bool FadeOutAudio;
    private static MusicBackgroundMainMenu _Instance;
    private float volumeDecrease = 0.01f;

    public static MusicBackgroundMainMenu Instance { get { if (_Instance == null) { _Instance = FindObjectOfType<MusicBackgroundMainMenu>(); } return _Instance; } }

    private void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else
        {
            if (this != _Instance && !(SceneManager.GetActiveScene().name.Equals("MemoGame") || SceneManager.GetActiveScene().name.Equals("KettleGame") || SceneManager.GetActiveScene().name.Equals("MainMenu")))
            {
                Destroy(this.gameObject);
            }
            else
            {
                Destroy(_Instance.gameObject);
                _Instance = this;
            }
        }
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0.1f;
        basicVolume = audioSource.volume;
        ChangeVolume(AudioController.BGMVolume);
        DontDestroyOnLoad(this.gameObject);
    }

    private void FixedUpdate()
    {
        if (FadeOutAudio)
        {
            Debug.Log("SCISZAM " + audioSource.volume);
            // Lowers the volume by volumeDecrease on each physics step: from 0.1 at full level,
            // about ten steps reach zero and destroy the object.
            audioSource.volume -= volumeDecrease;

            if (audioSource.volume <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnEnable()
    {
        AudioController.onBGMVolumeChanged += ChangeVolume;
    }

    private void OnDisable()
    {
        AudioController.onBGMVolumeChanged -= ChangeVolume;
    }

    private void ChangeVolume(float scale)
    {
        scale = Mathf.Clamp(scale, 0f, 1f);
        audioSource.volume = basicVolume * scale;
    }

    /// <summary>
    /// Funkcja, którą wywołuję wychodząc z sceny głównej po kliknięciu graj (by muzyka się szybko ściszyła i przeszła w docelową
    /// muzykę sceny docelowej - grania)
    /// </summary>
    public void StopAudioFast()
    {
        // Resets the step to its starting value before the fade begins.
        volumeDecrease = 0.01f;
        FadeOutAudio = true;
    }
}

/*
 * Plays the day or night background track, chosen by GameMode.Instance.NightMode at Start, and
 * scales it with the shared background music level. Each track has its own base volume that the
 * shared level multiplies: night at 0.1 with a level of 0.5 plays at 0.05. Awake also destroys any
 * main menu music object in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicBackground : MonoBehaviour 
{
    [SerializeField]
    private AudioClip day;
    [SerializeField]
    private AudioClip night;
    private AudioSource audioSource;
    private float basicVolume;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        MusicBackgroundMainMenu musicToDestroy = FindObjectOfType<MusicBackgroundMainMenu>();
        if (musicToDestroy != null)
        {
            Destroy(musicToDestroy.gameObject);
        }
    }

    void Start () {
        if (GameMode.Instance.NightMode)
            PlayNightMusic();
        else
            PlayDayMusic();
    }

    void Update ()
    {

    }
    private void PlayDayMusic()
    {
        audioSource.clip = day;
        audioSource.volume = 0.017f;
        basicVolume = audioSource.volume;
        audioSource.Play();
        ChangeVolume(AudioController.BGMVolume);
    }
    private void PlayNightMusic()
    {
        audioSource.clip = night;
        audioSource.volume = 0.1f;
        basicVolume = audioSource.volume;
        audioSource.Play();
        ChangeVolume(AudioController.BGMVolume);
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so the static event does not keep calling this object
        // after it is disabled.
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
}

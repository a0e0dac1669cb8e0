/*
 * Handles the two language arrow buttons. Each steps LanguageController one language forward or
 * back, then plays a click through Gameplay when one exists, or otherwise through the AudioSource
 * on a SoundEffect object if one is found.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
    LanguageController languageController;

    // Use this for initialization
    void Start()
    {
        CheckLanguageController();
    }

    void PlaySounds()
    {
        if (Gameplay.Instance != null)
        {
            Gameplay.Instance.PlayClickSound();
        }
        else
        {
            var se = GameObject.Find("SoundEffect");
            if (se != null)
            {
                se.GetComponent<AudioSource>().Play();
            }
        }
    }

    void CheckLanguageController()
    {
        // The controller is looked up once and then reused.
        if (languageController == null)
        {
            languageController = FindObjectOfType<LanguageController>();
        }
    }

    public void ChangeLanguageRight()
    {
        CheckLanguageController();
        languageController.ChangeLanguageToNext();
        PlaySounds();
    }
    public void ChangeLanguageLeft()
    {
        CheckLanguageController();
        languageController.ChangeLanguageToPrevious();
        PlaySounds();
    }
}

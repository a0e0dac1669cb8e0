/*
 * Drives a ten-step volume control for either SFX or background music. Start reads the current
 * shared level into a step count, writes it back through AudioController and lights that many
 * indicator points. The up and down buttons then change the step by one, clamp it to 0 through 10,
 * apply it and redraw the points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicTuner : MonoBehaviour {

    public MusicType musicType;
    private int volume;
    /// <summary>
    /// Children of this object's first child; each point's own first child is its lit indicator.
    /// </summary>
    private List<GameObject> points;

    // Use this for initialization
    void Start () {
        
        points = new List<GameObject>();
        for(int i =0; i < transform.GetChild(0).childCount; i++)
        {
            points.Add(transform.GetChild(0).GetChild(i).gameObject);
        }

        // Rounds the shared level down to a step and writes it back, so a level of 0.35 becomes
        // step 3 and a shared level of 0.3.
        SetVolume();
        ChangeVolume();
        ChangeGUI();
    }

    public enum MusicType
    {
        None,
        SFX,
        Background
    }

    public void VolumeUp()
    {
        ClickSound();
        volume++;
        if (volume > 10)
            volume = 10;

        ChangeVolume();
        ChangeGUI();
    }

    private void ChangeVolume()
    {
        // Step 7 becomes 0.7; type None changes nothing.
        float value = volume / 10.0f;
        switch (musicType)
        {
            case MusicType.Background:
                AudioController.ChangeBGMVolume(value);
                break;
            case MusicType.SFX:
                AudioController.ChangeSFXVolume(value);
                break;
        }
         
    }

    private void SetVolume()
    {
        switch (musicType)
        {
            case MusicType.Background:
                volume = (int)Mathf.Floor(AudioController.BGMVolume * 10f);
                break;
            case MusicType.SFX:
                volume = (int)Mathf.Floor(AudioController.SFXVolume * 10f);
                break;
        }
    }

    public void VolumeDown()
    {
        ClickSound();
        volume--;
        if (volume < 0)
            volume = 0;

        ChangeVolume();
        ChangeGUI();
    }

    public void ChangeGUI()
    {
        for(int i = 0; i < points.Count; i++)
        {
            // The first volume points are lit: step 4 lights indices 0 to 3.
            if(i < volume)
            {
                points[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                points[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    private void ClickSound()
    {
        // Without a Gameplay instance, the click plays the AudioSource on the object named
        // SoundEffect, if one exists.
        if (Gameplay.Instance != null)
        {
            Gameplay.Instance.PlayClickSound();
        }
        else
        {
            GameObject buttonSoundEffect = GameObject.Find("SoundEffect");
            if (buttonSoundEffect != null)
            {
                AudioSource audioSource = buttonSoundEffect.GetComponent<AudioSource>();
                audioSource.Play();
            }
        }
    }
}

/*
 * Keeps the shared SFX and background music levels as static values from 0 to 1 and announces each
 * change through static events. Both setters clamp first, so 1.3 is stored as 1, and then notify
 * listeners, which multiply their own base volumes by the new level.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

    public delegate void newVolumeChanged(float volume);
    public static event newVolumeChanged onSFXVolumeChanged;
    public static event newVolumeChanged onBGMVolumeChanged;
    public static float SFXVolume = 1.0f;
    public static float BGMVolume = 1.0f;

    public static void ChangeSFXVolume(float newVolume)
    {
        newVolume = Mathf.Clamp(newVolume, 0f, 1f);
        SFXVolume = newVolume;
        if(onSFXVolumeChanged != null)
            onSFXVolumeChanged(SFXVolume);
    }
    public static void ChangeBGMVolume(float newVolume)
    {
        newVolume = Mathf.Clamp(newVolume, 0f, 1f);
        BGMVolume = newVolume;
        if (onBGMVolumeChanged != null)
            onBGMVolumeChanged(BGMVolume);
    }
}

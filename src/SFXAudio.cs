/*
 * Scales every AudioSource on this object by the shared SFX level, keeping each source's own base
 * volume, which is read once in Awake. With a base of 0.5 and a level of 0.4, a source plays at
 * 0.2.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SFXAudio : MonoBehaviour
{

    private AudioSource[] source;
    private float[] basicVolume;

    private void Awake()
    {
        source = GetComponents<AudioSource>();
        basicVolume = new float[source.Length];
        for (int i = 0; i < source.Length; i++)
        {
            basicVolume[i] = source[i].volume;
        }
        ChangeVolume(AudioController.SFXVolume);
    }

    private void OnEnable()
    {
        AudioController.onSFXVolumeChanged += ChangeVolume;
    }

    private void OnDisable()
    {
        AudioController.onSFXVolumeChanged -= ChangeVolume;
    }

    public void PlaySound (AudioClip clip)//odtwarzanie SFX
    {
        // Reapplies the current level before each clip; PlayOneShot on the first source lets clips
        // overlap.
        ChangeVolume(AudioController.SFXVolume);
        source[0].PlayOneShot(clip);
    }

    public void Stop()
    {
        source[0].Stop();
    }

    private void ChangeVolume(float scale)
    {
        scale = Mathf.Clamp(scale, 0f, 1f);
        for (int i = 0; i < source.Length; i++)
        {
            source[i].volume = basicVolume[i] * scale;
        }
    }
}

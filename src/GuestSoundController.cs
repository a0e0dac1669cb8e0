/*
 * Drives one required AudioSource. Most clips go through PlayOneShot, which can overlap and leaves
 * the source's clip untouched. Chewing instead takes over the source's own clip with looping on.
 * PauseAudio pauses or resumes that source.
 */
using UnityEngine;

/// <summary>
/// A guest's sounds, played on the guest's AudioSource. Chewing loops until
/// StopPrzezuwanieAndSztucceSound.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GuestSoundController : MonoBehaviour
{
    public AudioClip waitingSound;
    public AudioClip przezuwanieSound;
    public AudioClip sztucceSound;
    public AudioClip bekanieSound;
    public AudioClip cashSound;
    public AudioClip ziewanieSound;
    public AudioClip scarySound;

    private AudioSource source;

    void Awake()
    {
        // Cached once. RequireComponent ensures the AudioSource exists, and the other methods need
        // Awake to have run first.
        source = GetComponent<AudioSource>();
    }

    public void PlayWaitingSound()
    {
        PlayOnce(waitingSound);
    }

    public void PlayPrzezuwanieSound()
    {
        source.clip = przezuwanieSound;
        source.loop = true;
        source.Play();
    }

    public void PlaySztucceSound()
    {
        PlayOnce(sztucceSound);
    }

    public void StopPrzezuwanieAndSztucceSound()
    {
        source.Stop();
        // Loop is cleared after stopping, so a later Play of this source plays its clip only once.
        source.loop = false;
    }

    public void PlayBekanieSound()
    {
        PlayOnce(bekanieSound);
    }

    public void PlayCashHandler()
    {
        PlayOnce(cashSound);
    }

    public void PlayZiewanieSound()
    {
        PlayOnce(ziewanieSound);
    }

    public void PlayScarySound()
    {
        PlayOnce(scarySound);
    }

    public void PauseAudio(bool paused)
    {
        if (paused)
        {
            source.Pause();
        }
        else
        {
            source.UnPause();
        }
    }

    private void PlayOnce(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }
}

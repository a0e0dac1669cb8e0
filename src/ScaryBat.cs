/*
 * Plays one-shot bat sounds on this object's AudioSource when its public methods are called.
 */
using UnityEngine;

public class ScaryBat : MonoBehaviour {
    public AudioClip batAppear;
    public AudioClip batScary;


    private AudioSource source;

    void Awake () {
        source = GetComponent<AudioSource>();
    }

    public void PlayAppearSound() {
        // Skips silently when Awake found no AudioSource.
        if (source != null) {
            source.PlayOneShot(batAppear);
        }
    }

    public void PlayMagicSound () {
        if (source != null) {
            source.PlayOneShot(batScary);
        }
    }



}

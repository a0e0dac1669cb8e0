/*
 * Plays a randomly chosen footstep clip through the assigned AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuasimodoMoveSoundController : MonoBehaviour
{
    public List<AudioClip> stepsSounds;
    public AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlayStepSound()
    {
        // The integer Random.Range excludes 10, giving 0–9. With 4 clips, values 4–9 play nothing,
        // so six steps in ten are silent.
        var rng = Random.Range(0, 10);
        if(rng < stepsSounds.Count)
        {
            source.PlayOneShot(stepsSounds[rng]);
        }
    }
}

/*
 * Plays the particle clip once on the assigned AudioSource when called.
 */
using UnityEngine;

public class DraculaSoundController : MonoBehaviour
{
    public AudioClip particleSound;
    public AudioSource source;

    public void ParticleSound()
    {
        source.PlayOneShot(particleSound);
    }
}

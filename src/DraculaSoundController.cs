using UnityEngine;

public class DraculaSoundController : MonoBehaviour
{
    public AudioClip particleSound;

    public void ParticleSound()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null && particleSound != null)
        {
            source.PlayOneShot(particleSound);
        }
    }
}

/*
 * Plays the linked particle system and the steam clip once each time StartEffect is invoked.
 */
using UnityEngine;

public class ParticleTrigger : MonoBehaviour
{
    private AudioSource audioSource;
    public ParticleSystem particle;
    public AudioClip steamSound;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void StartEffect()
    {
        particle.Play();
        audioSource.PlayOneShot(steamSound);
    }
}

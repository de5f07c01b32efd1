/*
 * Plays the assigned clip once through the assigned audio source each time PlaySound is called.
 */
using UnityEngine;

public class PlaySoundEvent : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip sound;

    public void PlaySound()
    {
        audioSource.PlayOneShot(sound);
    }
}

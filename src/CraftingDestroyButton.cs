/*
 * Turns on CraftingMode's destroyMode when clicked, but only while crafting mode is active and the
 * game is not paused. The click sound plays first in either case, and is skipped only when the
 * clip or the player's AudioSource is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CraftingDestroyButton : MonoBehaviour, IPointerClickHandler
{
    public AudioClip clickSound;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();   
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PlaySound();
        ActiveDestroyMode();
    }

    private void PlaySound()
    {
        if (audioSource == null || clickSound == null)
        {
            return;
        }

        audioSource.PlayOneShot(clickSound);
    }

    private void ActiveDestroyMode()
    {
        CraftingMode mode = CraftingMode.instance;

        if (mode.active && !PauseMenu.instance.pause)
        {
            mode.destroyMode = true;
        }
    }
}

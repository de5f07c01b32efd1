/*
 * Moves the player to targetPlace: Interaction fades the screen, locks movement and plays a sound,
 * and Teleport runs half a second later to update the day-night state, hide spawners and the time
 * display, move the player, unlock movement and autosave.
 */
using UnityEngine;

public class TeleportInteraction : Interactable
{
    public Transform targetPlace;
    public bool inside;
    public bool isDark;
    public BiomeType biomeType;


    [Space(10)]
    public AudioClip teleportSound;
    Transform player;

    PlayerController playerController;
    CharacterController characterController;

    void Start()
    {
        player = PlayerController.instance.transform;
        playerController = PlayerController.instance;
        characterController = player.GetComponent<CharacterController>();
    }

    public override void Interaction()
    {
        base.Interaction();

        FadeManager.instance.ShowFullFade();
        playerController.canMove = false;
        PlaySound();
        Invoke("Teleport", 0.5f);
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }



    void Teleport()
    {

        //last outside
        if(inside == false && DayNightCycle.instance.inside == true)
        {
            // Going from inside to outside stores the destination as the last outside position;
            // going from outside to inside stores this teleporter's own position instead;
            // same-state teleports leave it unchanged.
            DayNightCycle.instance.lastOutsidePos = targetPlace.position;
        }
        else if(inside == true && DayNightCycle.instance.inside == false)
        {
            DayNightCycle.instance.lastOutsidePos = transform.position;
        }

        DayNightCycle.instance.inside = inside;
        DayNightCycle.instance.isDark = isDark;
        DayNightCycle.instance.currentBiome = biomeType;

        SpawnerManager.instance.UnactiveSpawners();

        BaseNotification.instance.HideTime();

        // The CharacterController is switched off around the move so that it does not override the
        // direct position write.
        characterController.enabled = false;
        player.transform.position = targetPlace.position;
        characterController.enabled = true;
        Oxygen.instance.RefreshFogOxygenEffect(); //custom

        playerController.canMove = true;
        AutoSaveManager.instance.TeleportAutoSave();
    }


    void PlaySound()
    {
        if(teleportSound != null)
        {
            PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(teleportSound, 0.5f);
        }
    }

}

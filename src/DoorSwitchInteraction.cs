/*
 * A one-shot switch that opens a linked door. The first interaction triggers both animators and
 * plays the switch sound on the player's audio source, and isActive then blocks any repeat. The
 * interaction ends at once.
 */
using UnityEngine;

public class DoorSwitchInteraction : Interactable {
    public bool isActive = false;
    [Space(10)]
    public GameObject door;

    public AudioClip soundSwitch;

    AudioSource audioSource;
    Animator animatorSwitch;
    Animator animatorDoor;

    void Start() {
        animatorSwitch = GetComponent<Animator>();
        animatorDoor = door.GetComponent<Animator>();
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction() {
        base.Interaction();
        Open();
        EndInteraction();
    }

    public override void EndInteraction() {
        base.EndInteraction();
    }

    void Open() {
        // Setting isActive in the inspector makes the switch inert from the start.
        if(isActive == true) {
            return;
        }

        isActive = true;
        animatorSwitch.SetTrigger("Switch");
        animatorDoor.SetTrigger("Open");
        audioSource.PlayOneShot(soundSwitch, 0.4f);
    }


}

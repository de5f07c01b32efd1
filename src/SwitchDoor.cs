/*
 * Switch that opens a door by firing optional triggers on its own Animator and on the door's
 * Animator, both when used and when a save marks it active.
 */
using UnityEngine;

public class SwitchDoor : SwitchInteraction
{
    public GameObject door;
    public string triggerSwitch;
    public string triggerDoor;

    private Animator animatorSwitch;
    private Animator animatorDoor;

    protected override void Start()
    {
        base.Start();
        Initialization();
    }

    public override void Action()
    {
        Open();
    }

    void Open()
    {
        // Looks up the animators again, so Open works even when a load calls it before Start.
        Initialization();

        if (!string.IsNullOrEmpty(triggerSwitch))
            animatorSwitch.SetTrigger(triggerSwitch);

        if (!string.IsNullOrEmpty(triggerDoor))
            animatorDoor.SetTrigger(triggerDoor);
    }

    void Initialization()
    {
        animatorSwitch = GetComponent<Animator>();
        animatorDoor = door.GetComponent<Animator>();
    }

    public override void ActionLoad()
    {      
        Open();
    }
}

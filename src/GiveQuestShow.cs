/*
 * Quest spot that, once given its item, reveals one object, hides another and sets a bool on each
 * listed Animator. Action does this after a full fade and a half-second delay. ActionLoad applies
 * the same result at once when a save marks the spot active.
 */
using UnityEngine;

public class GiveQuestShow : GiveQuestItem
{
    public GameObject showObject;
    public GameObject hideObject;
    [Space(10)]
    public GiveQuestEvent[] giveQuestEvents;

    protected override void Start()
    {
        base.Start();
        // Keeps the revealed object hidden until the spot is completed or loaded as active.
        if (!isActive && showObject != null)
            showObject.SetActive(false);
    }

    public override void Action()
    {
        FadeManager.instance.ShowFullFade();
        // Invoke calls Show by name, so renaming Show breaks this call.
        Invoke("Show", 0.5f);
    }

    void Show()
    {
        if (showObject != null)
            showObject.SetActive(true);

        if (hideObject != null)
            hideObject.SetActive(false);

        foreach (GiveQuestEvent giveQuestEvent in giveQuestEvents)
        {
            giveQuestEvent.ExecuteEvent();
        }
    }

    public override void ActionLoad()
    {
        if (showObject != null)
            showObject.SetActive(true);

        if (hideObject != null)
            hideObject.SetActive(false);

        foreach (GiveQuestEvent giveQuestEvent in giveQuestEvents)
        {
            giveQuestEvent.ExecuteEvent();
        }
    }

    [System.Serializable]
    public class GiveQuestEvent
    {
        public Animator animator;
        public string parameter;

        public void ExecuteEvent()
        {
            if (animator != null)
                animator.SetBool(parameter, true);
        }
    }
}

/*
 * Base for quest spots that take a required item from the quest inventory and then run a subclass
 * Action. Interaction turns the player away while the spot is already done or not yet usable.
 * Otherwise AddItem consumes the item, marks the spot active and reports the subquest done. canUse
 * and isActive also switch the mark, and GetData and Load carry both flags through saves, with
 * ActionLoad replaying the finished state.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GiveQuestItem : Interactable
{
    private bool _canUse = false;
    private bool _isActive = false;

    public int id;
    public AudioClip addSound;
    public GameObject mark;
    public Item requiredItem;

    private QuestInventory inventory;
    private AudioSource audioSource;

    /// <summary>
    /// Only a true value touches the mark: true shows it, and false leaves it as it is.
    /// </summary>
    public bool canUse { get => _canUse; set { _canUse = value; if (_canUse) mark.SetActive(true); } }

    public bool isActive { get => _isActive; set { _isActive = value; if (_isActive) mark.SetActive(false); } }

    protected virtual void Start()
    {     
        inventory = QuestInventory.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        isActive = false;
    }

    public override void Interaction()
    {
        base.Interaction();
        if(isActive || !canUse)
        {
            string text = LanguageManager.GetNotification("Nothing interesting...", 38);
            PlayerNotification.instance.AddMessageOnce(text);
            EndInteraction();
            return;
        }

        AddItem();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    public GiveInteractionData GetData()
    {
        return new GiveInteractionData()
        {
            id = id,
            isActive = isActive,
            canUse = canUse,
        };
    }

    /// <summary>
    /// Order matters: setting canUse first may show the mark, then an active isActive hides it
    /// again, so a finished spot loads without a mark.
    /// </summary>
    public void Load(GiveInteractionData data)
    {
        canUse = data.canUse;
        isActive = data.isActive;

        if (isActive)
            ActionLoad();
    }

    void AddItem()
    {
        // Without the required item nothing happens and no message is shown.
        if (!inventory.questItems.Contains(requiredItem))
            return;

        if (addSound != null)
            audioSource.PlayOneShot(addSound);

        inventory.questItems.Remove(requiredItem);
        isActive = true;

        Action();
        QuestCheck.SetSubquestDone();
    }

    public abstract void Action();

    public abstract void ActionLoad();


    private void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    private void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }

}

/*
 * Picks up a quest item: it goes into the quest inventory with a sound, a notification and any
 * listed tutorial messages, then EndInteraction checks whether the current subquest asked for this
 * item, records the position and destroys the object. Unlike TakeItem, nothing limits the pickup,
 * so the object always disappears.
 */
using UnityEngine;

public class TakeQuestItem : Interactable, IName, ISave
{
    [Header("Take Item Options")]
    public bool getItemName;
    public Item item;
    public string[] showHelp;
    //Quest Inventory Ref
    QuestInventory questInventory;


    [Header("Take Item Options")]
    public AudioClip pickUpSound;
    AudioSource audioSource;

    void Start()
    {
        questInventory = QuestInventory.instance;
        audioSource = PlayerController.instance.GetComponent <AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();
       
        AddItem();
    }

    void AddItem()
    {
        questInventory.questItems.Add(item);
        if(pickUpSound != null)
        {
            audioSource.PlayOneShot(pickUpSound);
        }
        AddNotification();
        
        // Each string in showHelp is passed to the tutorial manager in array order; an empty array
        // shows nothing.
        foreach(string s in showHelp)
        {
            TutorialManager.instance.ShowMessage(s);
        }
        EndInteraction();
    }

    void DestroyTaken()
    {
        Save();
        Destroy(gameObject);
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        CheckCurrentSubquest();
        DestroyTaken();
    }

    public override string GetName()
    {
        if (getItemName)
        {
            return item.GetName();
        }
        return interactableItem.GetName();
    }


    void AddNotification()
    {
        Message message = new Message();
        message.text = "+ " + item.GetName();
        message.icon = item.icon;
        Notification.instance.messages.Add(message);
    }

    void CheckCurrentSubquest()
    {
        Subquest subquest = QuestCheck.GetCurrentSubquest();

        if(subquest == null)
        {
            return;
        }

        // The exact type is compared, so a subclass of SubquestTake does not match; only a
        // SubquestTake whose item id equals this item's is marked done.
        if(subquest.GetType() != typeof(SubquestTake))
        {
            return;
        }

        if(((SubquestTake)subquest).item.id == item.id)
        {
            QuestCheck.SetSubquestDone();
        }

      
    }


    public void Save()
    {
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        Destroy(gameObject);
    }

}

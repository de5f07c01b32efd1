/*
 * Pickup that unlocks a crafting blueprint. Interaction adds the blueprint, plays the sound, and
 * queues an "unlocked!" message and any help texts. EndInteraction then completes a matching
 * blueprint subquest, records the object's position as destroyed and destroys the object. Load
 * destroys it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeBlueprint  : Interactable, ISave
{
    [Header("Take Item Options")]
    public CraftingItem craftingItem;
    private BlueprintManager blueprintManager;
    public string[] showHelp;
    [Header("Take Item Options")]
    public AudioClip pickUpSound;


    private AudioSource audioSource;
    void Start()
    {
        blueprintManager = BlueprintManager.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();

        AddItem();
    }

    void AddItem()
    {
        blueprintManager.blueprints.Add(craftingItem);
        if (pickUpSound != null)
            audioSource.PlayOneShot(pickUpSound);

        AddNotification();
        foreach (var text in showHelp)
        {
            TutorialManager.instance.ShowMessage(text);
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

    void AddNotification()
    {
        Message message = new Message();
        message.text = craftingItem.GetName() + " " + LanguageManager.GetNotification("unlocked!", 9);
        message.icon = craftingItem.icon;
        Notification.instance.messages.Add(message);
    }

    void CheckCurrentSubquest()
    {
        var subquest = QuestCheck.GetCurrentSubquest();
        if (subquest == null)
            return;
        // A subquest is completed only when it is exactly a SubquestBlueprint for the same
        // crafting item id.
        if (subquest.GetType() != typeof(SubquestBlueprint))
            return; 
        if(((SubquestBlueprint)subquest).craftingItem.id == craftingItem.id)
            QuestCheck.SetSubquestDone();
    }
    #region SAVE SYSTEM
    public void Save()
    {
        // The world position is the record kept for this pickup.
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }
    public void Load()
    {
        Destroy(gameObject);
    }
    #endregion
}

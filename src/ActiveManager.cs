/*
 * Decides whether crafting, fight mode or interaction may start by reading the live state flags of
 * other singleton menus and modes on each call. It keeps no state of its own apart from the static
 * instance set in Awake.
 */
using UnityEngine;

public class ActiveManager : MonoBehaviour
{
    public static ActiveManager instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public bool CanUseCrafting()
    {
        if (PlayerMenu.instance.mainWindow.activeSelf || PauseMenu.instance.pause || TableMenu.instance.active || FightMode.instance.isActive || 
            ChestInventory.instance.isActive || DialogueManager.instance.isTalking)
            return false;

        return true;
    }

    /// <summary>
    /// Fight mode needs every menu, dialogue and interaction closed, and HasItemShield must be
    /// true, which holds only while the quest inventory holds at least one item.
    /// </summary>
    public bool CanUseFightMode()
    {
        if (PlayerMenu.instance.mainWindow.activeSelf || PauseMenu.instance.pause || TableMenu.instance.active || 
            CraftingMode.instance.active || DialogueManager.instance.isTalking || InteractionInfo.instance.currentInteraction != null ||
            DrunkEffect.instance.isActive || !HasItemShield())
            return false;

        return true;
    }

    public bool CanInteract()
    {
        if(FightMode.instance.isActive || !InteractionInfo.instance.canInteract || CharacterMenu.instance.activeMenu)
            return false;

        return true;
    }

    private bool HasItemShield()
    {
        if (QuestInventory.instance.questItems.Count > 0)
            return true;
        return false;
    }
}

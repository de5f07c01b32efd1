/*
 * Interactable for a crafting table. Starting the interaction points the shared TableMenu at this
 * table's type and opens it. Ending it closes the menu, and each step toggles ControllerSettings'
 * interaction flag.
 */
using UnityEngine;

public class TableInteraction : Interactable
{
  public TableItemType type;
  private TableMenu tableMenu;

  void Start()
  {
    // Cached in Start, so TableMenu must have set its instance before this runs.
    tableMenu = TableMenu.instance;
  }

  public override void Interaction()
  {
    base.Interaction();
    tableMenu.currentType = type;
    tableMenu.active = true;
    ControllerSettings.instance.setInteractionFlags = true;
    // Invokes the slot-changed callback only when something has subscribed to it.
    if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
      PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    Time.timeScale = 1;
  }

  public override void EndInteraction()
  {
    base.EndInteraction();
    tableMenu.active = false;
    ControllerSettings.instance.setInteractionFlags = false;
  }
}

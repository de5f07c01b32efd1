/*
 * Shows a pickaxe and an axe model for tools carried in the inventory but not in the selected
 * slot, and rechecks whenever the selected slot changes.
 */
using UnityEngine;

public class ShowTools : MonoBehaviour
{
    public GameObject pickaxe;
    public GameObject axe;

    private PlayerInventoryNavigation inventoryNavigation;
    private Inventory inventory;

    private void Start()
    {
        pickaxe.SetActive(false);
        axe.SetActive(false);

        inventory = Inventory.instance;
        inventoryNavigation = PlayerInventoryNavigation.instance;
        inventoryNavigation.onSlotChangedCallback += CheckTools;
    }

    private void CheckTools()
    {
        pickaxe.SetActive(false);
        axe.SetActive(false);

        // While the building gun is shown, -1 is used so the selected slot is not excluded and a
        // carried pickaxe (id 1) or axe (id 2) is displayed.
        int slotID = BuildingGun.instance.show ? -1 : inventoryNavigation.selectedSlotID;

        foreach(var inventoryItem in inventory.items)
        {
            if (inventoryItem.slotID == slotID) 
                continue;

            switch (inventoryItem.item.id)
            {
                case 1: 
                    pickaxe.SetActive(true);
                    break;
                case 2:  
                    axe.SetActive(true);    
                    break;
            }
        }
    }
}

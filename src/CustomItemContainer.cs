/*
 * Lends its own item list to a shared CustomInventory; Active assigns the list before setting
 * active, because that setter at once raises the refresh callback.
 */
using System.Collections.Generic;
using UnityEngine;

    public class CustomItemContainer : MonoBehaviour
    {
        public CustomInventory customInventory;
        public List<InventoryItem> items = new List<InventoryItem>();

        public void Active()
        {
            customInventory.items = items;
            customInventory.active = true;
        }

        public void Unactive()
        {
            customInventory.items = null;
            customInventory.active = false;
        }
    }

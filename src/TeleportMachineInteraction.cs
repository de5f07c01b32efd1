/*
 * An activation point that needs one red crystal: when the player's selected inventory slot holds
 * an item tagged Red Crystal, interacting takes one, notifies inventory listeners, shows the
 * crystal, fades and half a second later lights the teleport, notifies and unlocks an achievement.
 * Load restores an active machine without notification or achievement, and the object registers
 * itself with the save reference container when enabled and unregisters when destroyed.
 */
using UnityEngine;

    public class TeleportMachineInteraction : Interactable
    {
        public int id;
        PlayerInventoryNavigation inventoryBar;
        Notification notification;

        public bool isActive;
        [Space(10)]
        public GameObject crystal;
        public GameObject teleportLight;
        public GameObject mark;

        void Start()
        {
            if (isActive == false)
            {
                mark.SetActive(true);
            }

            inventoryBar = PlayerInventoryNavigation.instance;
            notification = Notification.instance;
        }

        public override void Interaction()
        {
            base.Interaction();

            AddCrystal();
            EndInteraction();
        }

        public override void EndInteraction()
        {
            base.EndInteraction();
        }

        void AddCrystal()
        {
            // Once active, further interactions do nothing; isActive is set before the delayed
            // Active call, so interacting during the fade cannot use up a second crystal.
            if (isActive)
            {
                //was active
                return;
            }

            Slot playerSlot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

            // An empty selected slot and an item with any other tag both give the same
            // crystal-required notification.
            if (playerSlot.empty == true)
            {
                AddNotification(false);
                return;
            }

            if (playerSlot.inventoryItem.item.tag != "Red Crystal")
            {
                AddNotification(false);
                return; // wrong item
            }

            ItemManager.TakeOneFromSlot(playerSlot);


            //update
            if (Inventory.instance.onInventoryChangedCallback != null)
            {
                // Listeners of both the inventory and the selected slot are notified after the
                // crystal is removed.
                Inventory.instance.onInventoryChangedCallback.Invoke();
            }
            if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
            {
                PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
            }

           
            

            // active
            crystal.SetActive(true);
            mark.SetActive(false);
            isActive = true;

            FadeManager.instance.ShowFullFade();

            Invoke("Active", 0.5f);
        }

        void AddNotification(bool active)
        {
            if (active)
            {
                notification.AddNotification(LanguageManager.GetNotification("Teleport Activated", 21) , notification.Quest);
            }
        else
            {
                notification.AddNotification(LanguageManager.GetNotification("Red crystal required", 22), notification.Crystal);
            }
        }

     
        void Active()
        {
        isActive = true;
        crystal.SetActive(true);
        teleportLight.SetActive(true);
        AddNotification(true);
        AchievementsManager.instance.UnlockAchievement("ACH_TELEPORT");
        


        
        }

        public void Load(TeleportMachineData data)
        {
            // Saved data marked inactive leaves the scene state untouched, including the mark
            // shown by Start.
            if(data.isActive == false)
            {
            return;
            }

            isActive = true;
            crystal.SetActive(true);
            teleportLight.SetActive(true);
            mark.SetActive(false);
        }

        
        
      private void OnEnable()
        {
        SaveSystemRefContainer.instance.AddToContainer(this);
        }

        private void OnDestroy()
        {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
        }
    }

/*
 * Drives the chest screen as a CustomInventory: setting active starts a short fade, then either
 * opens the chest view, with player animation, a dedicated camera and light replacing the sun,
 * chest ambient and the tag field, or closes it and restores the normal view. The static instance
 * is assigned in Awake, and Start caches the player animator, the sun's Light and the controller
 * settings that OpenChest and CloseChest later use.
 */
using System.Collections;
using UnityEngine;
using TMPro;


    public class ChestInventory : CustomInventory //custom inventory
    {
        public bool isActive;
        public static ChestInventory instance;


        public GameObject containerUI;
        public TMP_InputField tagField;

        public GameObject interactionItem;
        public Light interactionLight;
        public Camera interactionCamera;

        Animator playerAnimator;
        Light dayLight;
        ControllerSettings settings;
        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            playerAnimator = PlayerController.instance.GetComponent<Animator>();
            dayLight = DayNightCycle.instance.sun.GetComponent<Light>();
            settings = ControllerSettings.instance;

        }


        public override void ActiveInventory()
        {
            base.ActiveInventory();
            // isActive mirrors the active flag at the moment of the call; the base call has
            // already raised the inventory-changed callback when the chest became active.
            isActive = active;

            StartCoroutine(ShowChestMenuCoroutine());
        }

        void OpenChest()
        {

            PlayerArmor.instance.ChangeMaterials(false);
            PlayerBackpackExtensions.instance.ChangeMaterials(false);

            playerAnimator.SetTrigger("ChestAction");
            containerUI.SetActive(true);


            interactionItem.SetActive(true);
            interactionCamera.enabled = true;
            interactionLight.enabled = true;
            dayLight.enabled = false;
            settings.setInteractionFlags = true;

            DayNightCycle.instance.useChestAmbient = true;

            SetTag();

        }

        /// <summary>
        /// Undoes OpenChest step for step, then drops the reference to the chest's item list; the
        /// list object itself is not cleared.
        /// </summary>
        void CloseChest()
        {
            PlayerArmor.instance.ChangeMaterials(true);
            PlayerBackpackExtensions.instance.ChangeMaterials(true);

            playerAnimator.SetTrigger("ToLocomotion");
            containerUI.SetActive(false);

            interactionItem.SetActive(false);
            interactionCamera.enabled = false;
            interactionLight.enabled = false;
            dayLight.enabled = true;
            settings.setInteractionFlags = false;

            DayNightCycle.instance.useChestAmbient = false;

            //Destroy container item
            items = null;
        }

        void SetTag()
        {
            // Reads the ChestInteraction on whatever InteractionInfo currently holds; the tag
            // field is shown and filled with that chest's tag only when the chest allows tagging.
            ChestInteraction chestInteraction = InteractionInfo.instance.currentInteraction.GetComponent<ChestInteraction>();

            if (chestInteraction.canSetTag)
            {
                tagField.gameObject.SetActive(true);
                tagField.text = chestInteraction.tagChest;
            }
            else
            {
                tagField.gameObject.SetActive(false);
            }
        }

        public void TagUpdate()
        {
            InteractionInfo.instance.currentInteraction.GetComponent<ChestInteraction>().tagChest = tagField.text;
        }


        public void SelectTag()
        {
            // Between SelectTag and the matching DeselectTag, InteractionInfo reports that the
            // interaction cannot end.
            InteractionInfo.instance.canEndInteraction = false;
        }

        public void DeselectTag()
        {
            InteractionInfo.instance.canEndInteraction = true;
        }

        IEnumerator ShowChestMenuCoroutine()
        {
            FadeManager.instance.ShowQuickFade();
            // Realtime wait, so the delay still passes when the time scale is zero; active is read
            // after it, so a toggle during the wait is what takes effect.
            yield return new WaitForSecondsRealtime(0.25f);
            Inventory.instance.RefreshMenus();

            if (active)
            {
                OpenChest();
            }
            else
            {
                CloseChest();
            }
        }
    }

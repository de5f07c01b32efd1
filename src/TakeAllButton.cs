/*
 * A button that moves every item out of the chest into the player's inventory. Hovering shows a
 * localized "Take All" notification and the highlight, unless a drag is active. Clicking plays a
 * sound and calls Move on each chest slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TakeAllButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public GameObject selectedButton;
    public AudioClip clickSound;
    AudioSource audioSource;

    void OnEnable()

   {
        // The highlight resets on enable, so it does not stay lit from a previous opening.
        selectedButton.SetActive(false);
   }

     void Start()

   {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
   }

   public void OnPointerEnter(PointerEventData eventData)
    {
        if (InteractionInfo.instance.isDragging)

            return;

        //Notification

        string text = LanguageManager.GetNotification("Take All", 44);

        NotificationInteraction.instance.SetInfoSlotText(transform.position, text);

        selectedButton.SetActive(true);


    }

    public void OnPointerExit(PointerEventData eventData)

    {

        // Passing null as the text clears the notification that was set on enter.
        NotificationInteraction.instance.SetInfoSlotText(transform.position, null);

        selectedButton.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)

    {

       audioSource.PlayOneShot(clickSound);
       TakeAllItems();

    }


    void TakeAllItems()

    {
      foreach (Transform slot in ChestInventory.instance.slotsParent)
		   {
                // Every child of the chest's slotsParent must carry a CustomSlotSelect. Move skips
                // empty slots, and each call fires its own inventory refresh.
                slot.GetComponent<CustomSlotSelect>().Move();
		   }
    }
}

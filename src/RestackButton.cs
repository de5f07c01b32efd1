/*
 * A restack button for the inventory. Clicking it plays an optional sound, calls
 * ItemManager.RestackInventory, then refreshes every subscribed slot. Hovering swaps normal for
 * selected, unless a drag is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RestackButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler,IPointerClickHandler
{
    public GameObject normal;
    public GameObject selected;

    [Space(10)]

    public AudioClip restackSound;

    AudioSource audioSource;

    void Start()

    {
         // This requires PlayerController.instance, with an AudioSource, to exist when the button
         // starts.
         audioSource = PlayerController.instance.GetComponent<AudioSource>();

         normal.SetActive(true);
         selected.SetActive(false);
    }
    public void OnPointerClick(PointerEventData eventData)

    {
        // A missing clip skips the sound, but the restack still runs.
        if(restackSound != null)
               audioSource.PlayOneShot(restackSound);

        ItemManager.RestackInventory();
 
        if (Inventory.instance.onInventoryChangedCallback != null)
              Inventory.instance.onInventoryChangedCallback.Invoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // While a drag is active, hovering leaves the normal graphic showing. Exit always restores
        // it.
        if (!InteractionInfo.instance.isDragging)
        {
            normal.SetActive(false);
            selected.SetActive(true);
        }

    }

    public void OnPointerExit(PointerEventData eventData)

    {
      normal.SetActive(true);
      selected.SetActive(false);
    }
}

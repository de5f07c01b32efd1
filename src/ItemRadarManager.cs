/*
 * Highlights pickable items near the player for the radar, and turns the radar off when the
 * selected slot no longer holds it. HighlightInteractable adds colliders within 20 units on
 * layerMask that have both an Outline and a TakeItem to itemsAround, then enables their outlines.
 * EndHighlight disables those outlines and empties the list. RefreshRadar runs on every hotbar
 * slot change and calls TurnOffRadar when the slot is empty or its item is not tagged "Radar".
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemRadarManager : MonoBehaviour
{
    public static ItemRadarManager instance;

    List<Collider> itemsAround = new List<Collider>();

    public LayerMask layerMask;
    public GameObject radarParticle;

    [Space(10)]
    public bool show;

    Transform player;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        player = PlayerController.instance.transform;
        PlayerInventoryNavigation.instance.onSlotChangedCallback += RefreshRadar;
    }

    public void HighlightInteractable()
    {
        // Destroyed colliders compare equal to null in Unity, so they are removed before use.
        itemsAround.RemoveAll(item => item == null);

        Collider[] hitColliders = Physics.OverlapSphere(player.position, 20, layerMask);

        for (int i = 0; i < hitColliders.Length; i++)
        {
            // The Contains check keeps each collider in the list once, even though this runs every
            // frame.
            if (!itemsAround.Contains(hitColliders[i]) && hitColliders[i].gameObject.HasComponent<Outline>() &&
                    hitColliders[i].gameObject.HasComponent<TakeItem>())
            {
                itemsAround.Add(hitColliders[i]);
            }

        }

        foreach (Collider col in itemsAround)
        {
            col.GetComponent<Outline>().enabled = true;
        }

    }

    public void EndHighlight()
    {
        itemsAround.RemoveAll(item => item == null);
        foreach (Collider col in itemsAround)
        {
            col.GetComponent<Outline>().enabled = false;
        }

        itemsAround.Clear();
    }

    void RefreshRadar()
    {
        int inventorySlotID = PlayerInventoryNavigation.instance.selectedSlotID;
        Slot slot = Inventory.instance.slotsParent.GetChild(inventorySlotID).GetComponent<Slot>();

        if (slot.empty)
        {
            TurnOffRadar();
            return;
        }

        if (slot.inventoryItem.item.tag != "Radar")
        {
            TurnOffRadar();
            return;
        }
    }

    void TurnOffRadar()
    {
        radarParticle.SetActive(false);
        // EndHighlight runs only when something is highlighted.
        if (itemsAround.Count > 0)
        {
            EndHighlight();
        }
        CircleWait.instance.circleUI.gameObject.SetActive(false);
    }
}

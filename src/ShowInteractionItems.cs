/*
 * While F is held, outlines every collider with an Outline within 20 units; releasing F turns
 * those outlines off and forgets the colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowInteractionItems : MonoBehaviour {
    List<Collider> itemsAround = new List<Collider>();

    void Start() {
        
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.F)) {
            HighlightInteractable();
        }

        if(Input.GetKeyUp(KeyCode.F)) {
            EndHighlight();
        }
    }

    void HighlightInteractable() {
        // Destroyed colliders compare equal to null and would fail on GetComponent, so they are
        // pruned first.
        itemsAround.RemoveAll(item => item == null);

        // get items
        foreach(Collider item in Physics.OverlapSphere(transform.position, 20f)) {
            // Colliders are only added while F is held, so objects that leave the radius keep
            // their outline until F is released.
            if(!itemsAround.Contains(item) && item.gameObject.HasComponent<Outline>()) {
                itemsAround.Add(item);
            }
        }

        // show outline
        foreach(Collider item in itemsAround) {
            item.GetComponent<Outline>().enabled = true;
        }
    }

    void EndHighlight() {
        // Drops colliders destroyed since the last frame held.
        itemsAround.RemoveAll(item => item == null);
        foreach(Collider item in itemsAround) {
            item.GetComponent<Outline>().enabled = false;
        }

        itemsAround.Clear();
    }
}

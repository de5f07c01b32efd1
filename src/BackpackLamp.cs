/*
 * Shows or hides a lamp item. Hiding makes its rigidbody kinematic, then at the end of the frame
 * moves the target object to the inventory or chest anchor, whichever window is open. Showing
 * makes the rigidbody dynamic again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackpackLamp : MonoBehaviour, IBackpackAction{

  [Header("Inventory Position")]
  public Transform refreshPositionInventory;
  [Header("Chest Position")]
  public Transform refreshPositionChest;

  [Space(10)]
  public GameObject targetObject;

  public Rigidbody lampRigidbody;
  public GameObject lamp;

  private void Start() {
  }

  public void disableItem() {
    StartCoroutine(SetPositionCoroutine());
    lamp.SetActive(false);
  }
  public void enableItem() {
    lampRigidbody.isKinematic = false;
    lamp.SetActive(true);
  }
  
  IEnumerator SetPositionCoroutine() {
    lampRigidbody.isKinematic = true;
    yield return new WaitForEndOfFrame();
    SetPosition();
  }

  private void SetPosition() {
    bool inventory = PlayerMenu.instance.mainWindow.activeSelf; 
    bool chest = ChestInventory.instance.containerUI.activeSelf;

    // The inventory anchor wins when both windows are open, and with neither open the target stays
    // where it is.
    if (inventory) {
      targetObject.transform.position = refreshPositionInventory.position;
      targetObject.transform.rotation = refreshPositionInventory.rotation;
      return;
    }

    if (chest) {
      targetObject.transform.position = refreshPositionChest.position;
      targetObject.transform.rotation = refreshPositionChest.rotation;
    }
  }
}

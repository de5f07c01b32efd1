/*
 * Hides this object's mesh while any trigger collider whose object has a BuiltItem component
 * overlaps it, and shows it again once the tracked list is empty. Refresh runs whenever the
 * vegetation manager raises its callback.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutoHideVegetation : MonoBehaviour {
  private MeshRenderer meshRenderer;
  private List<Collider> colliders = new List<Collider>();

  private void Start() {
    meshRenderer = GetComponent<MeshRenderer>();
    VegetationManager.instance.onVegetationnChangedCallabck += Refresh;
  }

  private void OnDestroy() {
    VegetationManager.instance.onVegetationnChangedCallabck -= Refresh;
  }

  public void Refresh() {
    // Unity's null check also matches destroyed colliders, which leave without an exit event, so
    // they are pruned here before counting.
    colliders = colliders.Where(item => item != null).ToList();
    
    if (colliders.Count == 0) {
      meshRenderer.enabled = true; 
      return;
    }

    meshRenderer.enabled = false;
  }

  private bool CheckCollsion(Collider collider) {
    if (collider.gameObject.HasComponent<BuiltItem>()) { return true; }

    return false;
  }

  private void OnTriggerEnter(Collider other) {
    if (!CheckCollsion(other)) { return; }
    if (!colliders.Contains(other)) { colliders.Add(other); }
    
    meshRenderer.enabled = false;
  }

  private void OnTriggerExit(Collider other) {
    if (colliders.Contains(other)) { colliders.Remove(other); }
  }
}

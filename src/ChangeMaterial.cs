/*
 * Swaps the renderer's material between normal and special on every assignment of
 * useSpecialMaterial, even when the same value is reassigned.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour {

  private bool _useSpecialMaterial;
  public bool useSpecialMaterial {
    get { return _useSpecialMaterial; }
    set {
      _useSpecialMaterial = value;
      ChangeCurrentMaterial(_useSpecialMaterial);
    }
  }

  public Material normalMaterial;
  public Material specialMaterial;

  private void ChangeCurrentMaterial(bool value) {
    GetComponent<Renderer>().material = value ? specialMaterial : normalMaterial;
  }
}

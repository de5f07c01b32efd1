/*
 * Registers its tag with the light manager on start and removes it on destroy.
 */
using UnityEngine;

public class LampManager : MonoBehaviour {
  public string tag;
  void Start() {
    LightManager.instance.AddLightTag(tag);
  }

  private void OnDestroy() {
    LightManager.instance.RemoveLightTag(tag);
  }
}

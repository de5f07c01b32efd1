/*
 * Shows exactly one of three lights for a base status: green for normal, yellow for soon, red for
 * attack.
 */
using UnityEngine;

public class LightBase : MonoBehaviour {
  public GameObject greenLight;
  public GameObject yellowLight;
  public GameObject redLight;

  private LightStatus currentStatus;

  void Start() {
    
  }

  public void SetLight(LightStatus status) {
    // currentStatus starts at the enum's default value, so a first call with that value changes
    // nothing and leaves the scene's initial lights.
    if(currentStatus == status) { return; }

    UnactiveAll();

    switch (status) {
      case LightStatus.Normal:
        greenLight.SetActive(true);
        break;
      case LightStatus.Soon:
        yellowLight.SetActive(true);
        break;
      case LightStatus.Attack:
        redLight.SetActive(true);
        break;
    }

    currentStatus = status;
  }

  private void UnactiveAll() {
    greenLight.SetActive(false);
    yellowLight.SetActive(false);
    redLight.SetActive(false);
  }
}

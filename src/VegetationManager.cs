/*
 * Singleton that lets components subscribe to a vegetation-changed callback, and invokes it on
 * RefreshVegetation when anyone has subscribed.
 */
using UnityEngine;

public class VegetationManager : MonoBehaviour {
  public delegate void OnVegetationnChanged();
  public OnVegetationnChanged onVegetationnChangedCallabck;

  public static VegetationManager instance;

  void Awake(){
    instance = this;
  }

  void Start(){
  }

  public void RefreshVegetation() {
    if (onVegetationnChangedCallabck != null) {
      onVegetationnChangedCallabck.Invoke();
    }
  }
}

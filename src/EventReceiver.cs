/*
 * Asks the player stats to refresh the health and hunger displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventReceiver : MonoBehaviour {
  private void RefreshBar() {
    PlayerStats.instance.RefreshHealth();
    PlayerStats.instance.RefreshHunger();
  }
}

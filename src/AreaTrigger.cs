/*
 * When any collider enters, activates the linked map marker once and queues an area notification
 * for it.
 */
using UnityEngine;

public class AreaTrigger : MonoBehaviour
{
    public MapMarker mapMarker;

    private void OnTriggerEnter(Collider other)
    {
        if (mapMarker == null) return;
        if (mapMarker.isActive) return;

        mapMarker.isActive = true;

        // Notification
        AreaNotification.instance.AddNotification(mapMarker);
    }
}

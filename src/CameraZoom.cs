/*
 * Pressing Z steps the ThirdPersonCamera offset from 10 up to 14 and back: starting at 10, presses
 * give 11, 12, 13, 14, then 10.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    ThirdPersonCamera tps;
    int currentZoom = 10;
    void Start()
    {
        tps = GetComponent<ThirdPersonCamera>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            SetZoom();
            tps.offset = currentZoom;
        }
    }

    void SetZoom()
    {
        currentZoom++;
        if (currentZoom > 14)
        {
            currentZoom = 10;
        }
        currentZoom = Mathf.Clamp(currentZoom, 10, 14);

    }
}

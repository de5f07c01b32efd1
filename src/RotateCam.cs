/*
 * Spins this object about the world up axis through its own position at speed degrees per second.
 */
using UnityEngine;

public class RotateCam : MonoBehaviour
{
    public float speed = 10f;
    void Update()
    {
        transform.RotateAround(transform.position, Vector3.up, speed * Time.deltaTime);
    }
}

/*
 * Marks an object as part of the energy network and gives its role and its local wire attach
 * point.
 */
using UnityEngine;

public class EnergyItem : MonoBehaviour
{
    public ConnectionType connectionType;
    public Vector3 wirePoint;
}

/*
 * Creatable asset storing a name and a world position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Marker", menuName = "Map/Marker")]
public class Marker : ScriptableObject
{
    public new string name;
    public Vector3 worldPosition;
}

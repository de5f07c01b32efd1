using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contact probe on a building preview: records the layers of the solid colliders it touches.
/// </summary>
public class BuildPoint : MonoBehaviour
{
    [HideInInspector] public List<int> layers = new List<int>();

    private List<Collider> colliders = new List<Collider>();

    public bool hasContact => colliders.Count > 0;

    void OnDisable()
    {
        // A pooled preview gets no exit messages, so contacts are dropped when it is hidden.
        colliders.Clear();
        Refresh();
    }

    void OnTriggerEnter(Collider other)
    {
        // Triggers (areas, spawners, the preview itself) are not ground to build on.
        if (other.isTrigger || colliders.Contains(other)) return;
        colliders.Add(other);
        Refresh();
    }

    void OnTriggerExit(Collider other)
    {
        colliders.Remove(other);
        Refresh();
    }

    void Refresh()
    {
        // Destroyed colliders send no exit message.
        colliders.RemoveAll(col => col == null);

        layers.Clear();
        foreach (Collider col in colliders)
        {
            if (!layers.Contains(col.gameObject.layer))
                layers.Add(col.gameObject.layer);
        }
    }
}

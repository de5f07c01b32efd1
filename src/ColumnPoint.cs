using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wall end tagged "ColumnPoint". colliders holds the touching ColumnPoints of other walls; one
/// column is shown per joint, by the point with the lowest instance id.
/// </summary>
public class ColumnPoint : MonoBehaviour
{
    public GameObject column;

    [HideInInspector] public List<Collider> colliders = new List<Collider>();

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("ColumnPoint") || colliders.Contains(other)) return;
        colliders.Add(other);
        Refresh();
    }

    void OnTriggerExit(Collider other)
    {
        colliders.Remove(other);
        Refresh();
    }

    public void Refresh()
    {
        colliders.RemoveAll(col => col == null);

        int id = GetInstanceID();
        bool show = true;
        foreach (Collider col in colliders)
        {
            if (col.GetComponent<ColumnPoint>().GetInstanceID() < id)
                show = false;
        }

        column.SetActive(show);
    }
}

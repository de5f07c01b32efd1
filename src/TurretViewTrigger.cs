/*
 * Keeps a list of colliders on layer 10 that are inside this trigger. When the turret has no
 * target, it gives it the first listed collider that a ray from the turret's raycastPoint reaches
 * unobstructed. A collider that leaves is dropped from the list, and it clears the turret's target
 * if it was that target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TurretViewTrigger : MonoBehaviour
{
    [HideInInspector]
    public TurretInteraction turret;
    public List<Collider> targets = new List<Collider>();

    Transform raycastPoint;


    private void Start()
    {
        raycastPoint = turret.raycastPoint;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != 10) return; // 10 == Enemy

        if (targets.Contains(other) == false)
        {
            targets.Add(other);
        }

        // Runs on every stay event, so a target is picked as soon as one becomes visible.
        RefreshTargets();
    }

    private void OnTriggerExit(Collider other)
    {
        if (targets.Contains(other))
        {
            if (other == turret.currentTarget)
            {
                turret.currentTarget = null;
            }

            targets.Remove(other);
        }
    }

    private void RefreshTargets()
    {
        if (turret.currentTarget != null) return;

        CheckMissingItems();

        foreach (var target in targets)
        {
            if (IsEnemyVisible(target))
            {
                turret.currentTarget = target;
                return; // out of foreach
            }
        }
    }

    private void CheckMissingItems()
    {
        // Unity's null comparison also matches destroyed colliders, so enemies destroyed inside
        // the trigger are removed.
        targets = targets.Where(item => item != null).ToList(); // Filter list
    }

    private bool IsEnemyVisible(Collider collider)
    {
        Vector3 direction = collider.bounds.center - raycastPoint.position;

        // The collider counts as visible only if it is the first hit among the masked layers; any
        // other collider in those layers in between blocks it.
        if (Physics.Raycast(raycastPoint.position, direction, out RaycastHit hit, float.PositiveInfinity, 15360)) // layers 10-13
        {
            if (hit.collider == collider)
            {
                return true;
            }
        }

        return false;
    }
}

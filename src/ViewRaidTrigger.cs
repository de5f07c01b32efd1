/*
 * Sensor on a raid enemy's child trigger. It collects entering BuiltItem colliders not flagged
 * ignoreItem. While the agent has no target and is not chasing, it picks a visible one each frame,
 * preferring turrets. A chase starts when a layer 11 collider stays inside while the player is
 * within viewRadius and in sight. Sight is a short raycast from the agent's raycatsPoint.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ViewRaidTrigger : MonoBehaviour
{
    public List<Collider> builtItems = new List<Collider>();
    public Transform raycastPoint;
    public RaidAgentAI agent;

    private void Start()
    {
        raycastPoint = agent.raycatsPoint;
    }

    private void Update()
    {
        FindTarget();
    }

    private void OnEnable()
    {
        // Empties the list when the pooled enemy is enabled again.
        builtItems.Clear();
    }

    private void FindTarget()
    {
        if (agent.target != null || builtItems.Count == 0 || agent.chasePlayer)
        {
            return;
        }

        // Drops entries whose objects were destroyed.
        CheckBuiltItems();

        // Turrets win; otherwise the first visible item in list order is taken.
        var Turrets = builtItems.Where(x =>
        x.GetComponent<TurretInteraction>() != null).ToArray();

        foreach (var turret in Turrets)
        {
            if (IsItemAvailable(turret))
            {
                agent.target = turret.gameObject;
                return;
            }
        }

        foreach (var item in builtItems)
        {
            if (IsItemAvailable(item))
            {
                agent.target = item.gameObject;
                return;
            }
        }
    }

    private void SetTurretTarget(Collider collider)
    {
        if (collider.GetComponent<TurretInteraction>() == null)
        {
            return;
        }

        // Only replaces an existing non-turret target; with no target, FindTarget does the
        // picking.
        if (agent.target == null)
        {
            return;
        }

        if (agent.target.HasComponent<TurretInteraction>())
        {
            return;
        }

        if (IsItemAvailable(collider))
        {
            agent.target = collider.gameObject;
        }
    }

    private void CheckBuiltItems()
    {
        builtItems = builtItems.Where(item => item != null).ToList();
    }

    private bool IsItemAvailable(Collider collider)
    {
        Vector3 hitDirection = collider.bounds.center - raycastPoint.position;
        RaycastHit hit;
        // True only when the first hit on layers 11–13 within 5 units is this collider, so an item
        // 6 units away counts as hidden.
        int layermask = 1 << 11 | 1 << 12 | 1 << 13;

        if (Physics.Raycast(raycastPoint.position, hitDirection, out hit, 5f, layermask))
        {
            if (hit.collider == collider)
            {
                return true;
            }
        }

        return false;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 11 && !agent.chasePlayer)
        {
            // Distance is measured to the player, not to the staying collider.
            if (Vector3.Distance(transform.position, PlayerController.instance.transform.position) < agent.viewRadius)
            {
                if (IsItemAvailable(other))
                {
                    agent.chasePlayer = true;
                    agent.target = null;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!builtItems.Contains(other))
        {
            if (other.gameObject.HasComponent<BuiltItem>())
            {
                if (!other.gameObject.GetComponent<BuiltItem>().craftingItem.ignoreItem)
                {
                    builtItems.Add(other);
                    SetTurretTarget(other);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (builtItems.Contains(other))
        {
            builtItems.Remove(other);
        }

        if (other.gameObject.layer == 11)
        {
            // Any layer 11 collider leaving ends both the chase and the player attack.
            agent.chasePlayer = false;
            agent.attackPlayer = false;
        }
    }
}

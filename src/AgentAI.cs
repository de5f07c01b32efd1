/*
 * Holds tuning values and flags for other scripts to read. Each time chasePlayer is set, it copies
 * the chase state into the shared SpawnerManager.chasingEnemies list, so that list holds this
 * object exactly while its flag is true.
 */
using UnityEngine;

/// <summary>
/// Shared ground enemy state: view and attack ranges, chase and attack flags.
/// </summary>
public class AgentAI : MonoBehaviour
{
    [Header("Fight Settings")]
    public float viewRadius;
    public float ignoreRadius;
    [Space(10)]
    public float startAttackDistance;
    public float endAttackDistance;
    [Space(10)]
    public Transform shotPosition;
    public LayerMask viewMask;

    [HideInInspector] public bool attacking;
    [HideInInspector] public bool hasObstacle;

    private bool _chasePlayer;
    public bool chasePlayer
    {
        get { return _chasePlayer; }
        // Keeps SpawnerManager.chasingEnemies in step, as RaidAgentAI does.
        set
        {
            _chasePlayer = value;
            CheckSpawnerList(value);
        }
    }

    private void CheckSpawnerList(bool value)
    {
        // SpawnerManager.instance must exist before chasePlayer is first set. The list stores the
        // GameObject, not this component.
        SpawnerManager spawnerManager = SpawnerManager.instance;

        if (value)
        {
            // The Contains check keeps a single entry however many times true is set. Setting
            // false removes the entry, and does nothing if it was never added.
            if (!spawnerManager.chasingEnemies.Contains(gameObject))
            {
                spawnerManager.chasingEnemies.Add(gameObject);
            }
        }
        else
        {
            spawnerManager.chasingEnemies.Remove(gameObject);
        }
    }
}

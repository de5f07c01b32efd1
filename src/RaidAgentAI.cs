/*
 * Shared state for raid enemies pooled by a RaidSpawner: attack ranges and flags, the current
 * target and the destination. Setting chasePlayer keeps SpawnerManager.chasingEnemies in step.
 * UnactiveEnemy returns the enemy to its spawner's queue, so raidSpawner must be set before
 * UnactiveEnemy or GetRandomDestination runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaidAgentAI : MonoBehaviour
{
    [Header("Fight Settings")]
    public float viewRadius;
    public float ignoreRadius;
    [Space(10)]
    public float startAttackDistance;
    public float endAttackDistance;
    [Space(10)]
    public bool attackItem;
    public bool attackPlayer;

    [Space(10)]
    public Transform raycatsPoint;
    public bool agentActive;
    public GameObject target;

    [Space(10)]
    public Vector3 currentDestination;
    private bool _chasePlayer;

    private RaidSpawner _raidSpawner;

    public bool chasePlayer
    {
        get { return _chasePlayer; }
        set
        {
            _chasePlayer = value;
            CheckSpawnerList(value);
        }
    }

    public RaidSpawner raidSpawner
    {
        get { return _raidSpawner; }
        set { _raidSpawner = value; }
    }

    public void UnactiveEnemy()
    {
        agentActive = false;
        gameObject.SetActive(false);
        gameObject.transform.position = raidSpawner.transform.position;
        raidSpawner.enemiesQueue.Enqueue(gameObject);
        // Goes through the setter, so the enemy also leaves the chasing list.
        chasePlayer = false;
        attackItem = false;
        target = null;
    }

    public Vector3 GetRandomDestination()
    {
        float radius = raidSpawner.radius;
        // Picks a random point in a disc of the spawner's radius on the XZ plane at spawner
        // height, e.g. radius 10 and (0.3, −0.5) give an offset of (3, 0, −5).
        Vector2 randomPosition = Random.insideUnitCircle * radius;
        Vector3 destination = new Vector3(randomPosition.x, 0f, randomPosition.y);
        return raidSpawner.transform.position + destination;
    }

    private void CheckSpawnerList(bool value)
    {
        SpawnerManager spawnerManager = SpawnerManager.instance;

        if (value)
        {
            // The Contains checks keep the list free of duplicates when the flag is set
            // repeatedly.
            if (!spawnerManager.chasingEnemies.Contains(gameObject))
            {
                spawnerManager.chasingEnemies.Add(gameObject);
            }
        }
        else
        {
            if (spawnerManager.chasingEnemies.Contains(gameObject))
            {
                spawnerManager.chasingEnemies.Remove(gameObject);
            }
        }
    }
}

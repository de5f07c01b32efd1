/*
 * Keeps one enemy, assigned to currentEnemy, hidden at this spawner and shows it when a collider
 * on layer 11 enters a sphere trigger and BossRaidManager.ActiveRaid returns true. Start links the
 * enemy's BossAI back to this spawner and hides the enemy, then adds the trigger.
 */
using UnityEngine;
using UnityEngine.AI;

public class BossSpawner : MonoBehaviour
{
    public string enemyTag;
    [Space(10)]
    public float spawnerRadius;
    public float chaseDistance;
    [Space(10)]
    public bool canSpawn = false;
    
    BossRaidManager bossRaidManager;

    public GameObject currentEnemy;
    void Start()
    {
        bossRaidManager = BossRaidManager.instance;
        SpawnEnemy();
        CreateTrigger();

    }

    void Active()
    {
        if (currentEnemy == null)
        {
            return;
        }

        currentEnemy.SetActive(true);

    }

    /// <summary>
    /// Enables the enemy's NavMeshAgent and registers this spawner on its BossAI before hiding the
    /// enemy; with no enemy set, nothing happens.
    /// </summary>
    void SpawnEnemy()
    {
        if (currentEnemy == null)
        {
            return;
        }
        NavMeshAgent agent = currentEnemy.GetComponentInChildren<NavMeshAgent>();
        agent.enabled = true;
        BossAI _ai = currentEnemy.GetComponentInChildren<BossAI>();
        _ai.currentSpawner = this;
        UnactiveEnemy();
    }

    /// <summary>
    /// Deactivates the enemy, clears its attacking flag and moves it to the spawner's position; the
    /// BossAI lookup passes true so it is still found while the object is inactive.
    /// </summary>
    public void UnactiveEnemy()
    {
        if (currentEnemy == null)
        {
            return;
        }
        currentEnemy.SetActive(false);
        BossAI _ai = currentEnemy.GetComponentInChildren<BossAI>(true);
        _ai.attacking = false;
        _ai.SetPosition(this.transform.position);
    }

    void GetRandomSpawnPosition()
    {

    }
    /// <summary>
    /// The trigger's radius is read from spawnerRadius once here, so later changes to that field
    /// don't resize it.
    /// </summary>
    void CreateTrigger()
    {
        SphereCollider _collider = gameObject.AddComponent<SphereCollider>();
        _collider.isTrigger = true;
        _collider.radius = spawnerRadius;
        gameObject.layer = 17;

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer != 11)
        {
            return;
        }
        // canSpawn keeps the result of the last entry by a layer-11 collider.
        canSpawn = bossRaidManager.ActiveRaid();
        if (canSpawn)
        {
            Debug.Log("spawnuje bossa!");
            Active();
        }

        
    }
}

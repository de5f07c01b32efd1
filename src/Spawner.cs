/*
 * Keeps one pooled enemy per spawn point and wakes it only while something on layer 11 is inside a
 * 20-unit trigger. SpawnerManager's refresh callback spawns an enemy when none exists, only where
 * oxygen is present unless noOxygenSpawn is set. The new enemy is hidden at the spawner right
 * away. Entering the trigger shows it and starts a patrol that picks a new NavMesh target every 15
 * seconds, and leaving stops the patrol. The manager's unactive callback hides the enemy again and
 * clears its attack and chase flags. Save and Load store the enemy's tag, position and active
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Spawner : MonoBehaviour
{

    [Header("Spawner Settings")]
    public bool noOxygenSpawn;
    public SpawnerType type;
    public float patrolRadius;
    [Space(10)]
    public string[] enemies;
    [Space(10)]
    public bool isActive;

    GameObject enemy;
    string currentEnemyTag;
    IAgent agentController;
    private Vector3 target;

    private void Awake() {
        // Subscribed in Awake, so SpawnerManager.instance must already be set by the manager's own
        // Awake.
        SpawnerManager.instance.onSpawnerRefreshCallback += Refresh;
        SpawnerManager.instance.onSpawnerUnactiveCallback += UnactiveEnemy;
    }

    private void Start() {
        GenrateInteractionCollider();
    }


    private void Refresh() {
        // Only one enemy per spawner, so refreshes do nothing while it still exists.
        if (enemy != null) return;

        bool inOxygen = Oxygen.instance.hasOxygen(transform.position);

        if (noOxygenSpawn) {
            SpawnEnemy(GetRandomEnemy());
        } else {
            if (inOxygen) {
                SpawnEnemy(GetRandomEnemy());
            }
        }
    }

    private void SpawnEnemy(string enemyType) {
        enemy = ObjectPooler.instance.SpawnPermanent(enemyType, transform.position, transform.rotation);
        enemy.GetComponentInChildren<NavMeshAgent>().enabled = true;
        agentController = enemy.GetComponentInChildren<IAgent>();
        agentController.currentSpawner = this;
        currentEnemyTag = enemyType;

        // Hides the enemy at once; it waits at the spawner until the trigger is entered.
        UnactiveEnemy();
    }

    private void Active() {
        if (enemy != null) enemy.SetActive(true);
    }

    public void UnactiveEnemy() {
        if (enemy != null) {
            // Also stops the patrol coroutine.
            StopAllCoroutines();
            enemy.transform.position = transform.position;
            enemy.SetActive(false);
            // The true argument includes inactive children, which is needed because the enemy was
            // just deactivated.
            AgentAI agentAI = enemy.GetComponentInChildren<AgentAI>(true);
            agentAI.attacking = false;
            agentAI.chasePlayer = false;
        }
    }

    private void Patrol() {
        if (enemy != null) {
            // Each trigger entry starts a new patrol, and OnTriggerExit and UnactiveEnemy stop all
            // of them.
            StartCoroutine(PatrolCoroutine());
        }
    }

    private IEnumerator PatrolCoroutine() {
        while (true) {
            // Waits first, so the first target is set 15 seconds after activation.
            yield return new WaitForSeconds(15f);
            if (FindPosition(out target)) {
                if (enemy != null) {
                    agentController.SetPatrolTarget(target);
                }
            }
        }
    }

    private bool FindPosition(out Vector3 result) {
        Vector3 center = transform.position;
        for (int i = 0; i < 30; i++) {
            // Tries up to 30 random points in a sphere of patrolRadius, each snapped to the
            // NavMesh within 1 unit, and the first hit wins. If all 30 fail, no target is set this
            // round.
            if (NavMesh.SamplePosition(center + Random.insideUnitSphere * patrolRadius, out NavMeshHit hit, 1.0f, NavMesh.AllAreas)) {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }

    private void GenrateInteractionCollider() {
        SphereCollider collider = gameObject.AddComponent<SphereCollider>();
        collider.isTrigger = true;
        // Radius 20 sets how close a layer 11 object must come to wake the enemy.
        collider.radius = 20f;
    }

    private string GetRandomEnemy() {
        if (enemies.Length == 0) return "Enemy";

        int index = Random.Range(0, enemies.Length);
        return enemies[index];
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == 11) {
            isActive = true;
            Active();
            Patrol();
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.gameObject.layer == 11) {
            isActive = false;
            // The enemy stays visible where it is; only patrolling stops.
            StopAllCoroutines();
        }
    }

    private bool CheckEnemyTag(string tag) {
        foreach (string item in enemies) {
            if (item == tag) return true;
        }
        return false;
    }


    public SpawnerData Save() {
        SpawnerData data = new SpawnerData();
        // Uses Unity null, so a destroyed enemy is also saved as empty.
        bool isEmpty = enemy == null;

        data.position = transform.position;
        data.isEmpty = isEmpty;

        if (isEmpty) return data;

        data.isActive = isActive;
        data.enemyPos = enemy.transform.position;
        data.enemyTag = currentEnemyTag;

        return data;
    }

    public void Load(SpawnerData data) {
        if (data.isEmpty) return;
        // A saved tag no longer in enemies falls back to the "Enemy" pool tag.
        if (CheckEnemyTag(data.enemyTag)) {
            SpawnEnemy(data.enemyTag);
        } else {
            SpawnEnemy("Enemy");
        }
        // Set after SpawnEnemy because UnactiveEnemy moves the enemy back to the spawner.
        enemy.transform.position = data.enemyPos;
        isActive = data.isActive;

        if (isActive) {
            Active();
            Patrol();
        }
    }


    private void OnEnable() {
        // Registers with the save container whenever enabled, and is removed again on destroy.
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    private void OnDestroy() {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
}

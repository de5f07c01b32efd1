/*
 * Runs raids at a base. RefreshQueue pre-creates a given number of pooled enemies, hidden and
 * queued. SpawnFromQueue then releases them one at a time at random spawn points, at least
 * spawnTime seconds apart. Every enemy made is also tracked in a list, so EndAttack can destroy
 * all of them at once. That also happens when the difficulty changes to one that blocks raids. The
 * radius is copied from the BuildingBase on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class RaidSpawner : MonoBehaviour
{
    public Queue<GameObject> enemiesQueue = new Queue<GameObject>();
    private bool canSpawn = true;

    [HideInInspector]
    public float radius = 10f;

    public string[] enemies;
    public Transform[] spawnPositions;

    BuildingBase buildingBase;
    private void Start() {
        buildingBase = GetComponent<BuildingBase>();
        radius = buildingBase.radius;
        GameplayManager.instance.OnDifficultyLevelChangeCallback += RefreshAfterDifficultyLevelChange;
    }

    public void RefreshQueue(int enemies) {
        // Prunes enemies destroyed since the last refresh before adding more.
        allCurrentEnemies = allCurrentEnemies.Where(item => item != null).ToList();
        for(int i = 0;i <enemies;i++){
            SpawnEnemy();
        }
    }
    List<GameObject> allCurrentEnemies = new List<GameObject>();

    public void SpawnFromQueue() {
        // Calls made while the cooldown runs are dropped, not delayed.
        if (canSpawn) StartCoroutine(SpawnCoroutine());
    }

    private IEnumerator SpawnCoroutine() {
        canSpawn = false;
        // The queue must hold an enemy, since Queue.Dequeue throws when it is empty.
        GameObject ob = enemiesQueue.Dequeue();
        ob.transform.position = GetRandomPosition();
        Debug.Log("Spawnuje przeciwnika!");
        ob.SetActive(true);
        yield return new WaitForSeconds(GameplayProfileManager.instance.spawnTime);
        canSpawn = true;
    }

    private void SpawnEnemy() {
        GameObject ob = ObjectPooler.instance.SpawnPermanent(GetRandomEnemy(), transform.position, transform.rotation);
        // The agent is enabled and the spawner assigned before the enemy is hidden, so it is ready
        // when released.
        ob.GetComponent<NavMeshAgent>().enabled = true;
        ob.GetComponent<RaidAgentAI>().raidSpawner = this;
        ob.SetActive(false);
        enemiesQueue.Enqueue(ob);
        allCurrentEnemies.Add(ob);
    }

    private Vector3 GetRandomPosition() {
        int index = Random.Range(0, spawnPositions.Length);
        return spawnPositions[index].position;
    }

    private string GetRandomEnemy() {
        // Falls back to the "EnemyRaid" pool tag when no tags are set.
        if (enemies.Length == 0) return "EnemyRaid";

        int index = Random.Range(0, enemies.Length);
        return enemies[index];
    }

    private void RefreshAfterDifficultyLevelChange() {
        if (GameplayProfileManager.instance.blockRaids) EndAttack();
    }

    public void EndAttack() {
        foreach (GameObject ob in allCurrentEnemies) {
            Destroy(ob);
        }
        allCurrentEnemies.Clear();
        enemiesQueue.Clear();
    }
}

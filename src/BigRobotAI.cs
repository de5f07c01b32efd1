/*
 * Drives a boss on the nav mesh each frame. It chases the player while not attacking, switches
 * attacking on and off using the inherited distances, and tells its spawner to deactivate it once
 * the player is beyond unactiveDistance.
 */
using UnityEngine;
using UnityEngine.AI;

public class BigRobotAI : BossAI {
  
  private Vector3 lastPlayerPositon = Vector3.zero;

  private NavMeshAgent agent;
  private Transform player;

  private void Start() {
    agent = GetComponent<NavMeshAgent>();
    player = PlayerController.instance.transform;
  }

  private void Update() {
    ChasePlayer();
    AttackPlayer();
    Unactive();
  }

  private void ChasePlayer() {
    if (attacking) { return; }
    // Skips re-pathing while the player position compares equal to the last one used.
    if (Compare.Vector(player.position, lastPlayerPositon)) { return; }
    agent.destination = GetDestinationArea();
    lastPlayerPositon = player.position;
  }

  private void AttackPlayer() {
    float distance = PlayerDistance();

    // Between the two distances the flag keeps its value, so the state does not flip back and
    // forth around a single threshold.
    if (distance < startAttackDistance) {
      attacking = true;
      return;
    }

    if (distance > endAttackDistance) {
      attacking = false;
    }
  }

  private void Unactive() {
    if (currentSpawner == null) { return; }
    if (PlayerDistance() > unactiveDistance) {
      currentSpawner.UnactiveEnemy();
    }
  }

  private float PlayerDistance() {
    return Vector3.Distance(transform.position, player.position);
  }

  private Vector3 GetDestinationArea() {
    NavMeshHit hit;
    if (NavMesh.SamplePosition(player.position, out hit, 4f, NavMesh.AllAreas)) {
      return hit.position;
    }

    return player.position;
  }

  public override void StartAttack() {
    Debug.Log("Rozpoczynam Atak!");
    agent.ResetPath();
  }
}

/*
 * Base state for boss AI. Setting attacking calls StartAttack only on a false-to-true change, and
 * it keeps this object in the spawner manager's chasingEnemies list exactly while attacking is
 * true.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BossAI : MonoBehaviour {
  [Header("Fight Settings")]
  public float unactiveDistance;
  public float startAttackDistance;
  public float endAttackDistance;

  private bool _attacking;
  public abstract void StartAttack();

  public bool attacking {
    get { return _attacking; }
    set {
      // StartAttack runs before _attacking is updated, so overrides still see the old false value.
      if(value && !_attacking) {
        StartAttack();
      }
      _attacking = value;
      CheckSpawnerList(value);
    }
  }

  private BossSpawner _currentSpawner;
  public BossSpawner currentSpawner {
    get { return _currentSpawner;}
    set { _currentSpawner = value; }
  }

  private void CheckSpawnerList(bool value) {
    SpawnerManager manager = SpawnerManager.instance;
    if (value) {
      if (!manager.chasingEnemies.Contains(gameObject)){
        manager.chasingEnemies.Add(gameObject);
      }
    } else {
      if (manager.chasingEnemies.Contains(gameObject)) {
        manager.chasingEnemies.Remove(gameObject);
      }
    }
  }

  public void SetPosition(Vector3 pos) {
    transform.position = pos;
  }
}

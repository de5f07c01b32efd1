/*
 * While the boss AI reports attacking, turns the body toward the player and starts an attack every
 * attackTime. Each attack enables the flame particles, checks the flame points for the player once
 * and plays the gun particle system. Separately, every LateUpdate aims the head bone in yaw and
 * the gun bone in pitch at a point one unit above the target, easing toward it by a frame-rate
 * independent factor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigRobotFight : BossFight {
  [Header("Fire Attack Settings")]
  public int fireDamage = 10;
  public float fireAttackRange = 3f;

  [Header("Shot Attack Settings")]
  public int shotDamage = 20;
  public float attackTime;

  [Space(10)]
  public float minGunAngle = -40f;
  public float maxGunAngle = 18f;
  public float headSpeed = 1f;

  public GameObject fireAttackParticle;
  public Transform fireAttackPositions;

  [Space(10)]
  public Transform headBone;
  public Transform gunBone;
  private Transform target;

  private BossAI bossAI;

  private bool nextAttack = true;

  private void Start() {
    target = PlayerController.instance.transform;
    bossAI = GetComponent<BossAI>();

    fireAttackParticle.SetActive(false);
    gunBone.GetComponentInChildren<AttackInfo>().damage = shotDamage;
  }

  /// <summary>
  /// Clears any pending attack coroutine and resets nextAttack, so attacks can start again after
  /// the object is re-enabled.
  /// </summary>
  private void OnEnable() {
    StopAllCoroutines();
    nextAttack = true;
  }

  private void Update() {
    if (!bossAI.attacking) { return; }
    RotateToObject(PlayerController.instance.transform.position);
    Attack();
  }

  private void LateUpdate() {
    Vector3 pos = target.position;
    pos.y += 1;

    Quaternion headRot = Quaternion.LookRotation(pos - headBone.position, transform.up);
    headRot = Quaternion.Euler(0f, headRot.eulerAngles.y, 0f);

    Quaternion gunRot = Quaternion.LookRotation(pos - gunBone.position, transform.up);
    gunRot = Quaternion.Euler(ClampAngle(gunRot.eulerAngles.x, minGunAngle, maxGunAngle), 0f, 0f);

    // 1 - exp(-speed * dt) gives the same convergence per second at any frame rate. With headSpeed
    // 1 and dt 0.02, the bone moves about 2% of the remaining way each frame.
    headBone.rotation = Quaternion.Slerp(headBone.rotation, headRot, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));
    gunBone.localRotation = Quaternion.Slerp(gunBone.localRotation, gunRot, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));
  }

  private float ClampAngle(float angle, float min, float max) {
    // Euler x comes back in the range 0 to 360, so 350 becomes -10 before clamping to the gun
    // range.
    if(angle > 180) {
      angle -= 360f;
    }
    return Mathf.Clamp(angle, min, max);
  }

  private void Attack() {
    if(!nextAttack) { return; }
    StartCoroutine(AttackCoroutine());
  }

  private void CheckFireAttack() {
    foreach(Transform pos in fireAttackPositions) {
      Collider[] results = Physics.OverlapSphere(pos.position, 0.8f);
      foreach(Collider result in results) {
        // The first collider on layer 11 at any flame point deals damage once and ends the check,
        // so one attack hits at most once.
        if (result.gameObject.layer == 11) {
          SetPlayerDamage();
          return;
        }
      }
    }
  }

  private void SetPlayerDamage() {
    Debug.Log("gracz dostał :D!");
    PlayerStats.instance.currentHealth -= fireDamage;
  }

  //Coroutines section
  private IEnumerator AttackCoroutine() {
    nextAttack = false;
    fireAttackParticle.SetActive(true);
    CheckFireAttack();
    gunBone.GetComponentInChildren<ParticleSystem>().Play();
    yield return new WaitForSeconds(attackTime);
    fireAttackParticle.SetActive(false);
    nextAttack = true;
  }
}

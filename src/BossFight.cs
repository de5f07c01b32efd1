/*
 * Base for boss combat that turns the object on the horizontal plane toward a target, easing by
 * rotationSpeed times frame time.
 */
using UnityEngine;

public abstract class BossFight : MonoBehaviour {
  public float rotationSpeed = 1f;

  public void RotateToObject(Vector3 targetPosition) {
    Vector3 direction = (targetPosition - transform.position).normalized;
    direction.y = 0;
    Quaternion lookRot = Quaternion.LookRotation(direction);
    transform.rotation = Quaternion.Lerp(transform.rotation, lookRot, Time.deltaTime * rotationSpeed);
  }
}

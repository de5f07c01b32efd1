/*
 * Shared fighting data and turning helpers: damage, hit effects, a smoothed body turn about the
 * vertical axis, and an instant weapon aim.
 */
using UnityEngine;

public class AgentFight : MonoBehaviour
{
    public int damage = 10;
    public float rotationSpeed = 1f;

    [Space(10)]
    public GameObject[] HitParticles;
    public AudioClip[] HitSounds;

    public void RotateToObject(Vector3 targetPosition)
    {
        Vector3 dir = (targetPosition - transform.position).normalized;
        dir.y = 0;
        Quaternion targetRot = Quaternion.LookRotation(dir);
        // Eases by dt times rotationSpeed per frame, e.g. about 1.7% at 60 fps with speed 1.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * rotationSpeed);
    }

    public void RotateWeapon(Transform weapon, Vector3 target)
    {
        Quaternion targetRot = Quaternion.LookRotation((target - weapon.position).normalized);
        weapon.rotation = targetRot;
    }
}

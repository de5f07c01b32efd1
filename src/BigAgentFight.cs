/*
 * Each LateUpdate, after animation, eases the head bone toward the player in yaw only and the gun
 * bone in pitch only. The gun's pitch is clamped to a set range, and both ease at a frame-rate
 * independent rate.
 */
using UnityEngine;

public class BigAgentFight : MonoBehaviour
{
    [Header("Head Settings")]
    public Transform headBone;
    public Transform gunBone;
    [Space(10)]
    public float minGunAngle = -40f;
    public float maxGunAngle = 18f;
    public float headSpeed = 1f;
    private Transform target;

    private void Start()
    {
        target = PlayerController.instance.transform;
    }

    private void LateUpdate()
    {
        Vector3 targetPosition = target.position;
        // Aims one unit above the player's pivot.
        targetPosition.y++;

        Quaternion headRotation = Quaternion.LookRotation(targetPosition - headBone.position, transform.up);
        headRotation = Quaternion.Euler(0f, headRotation.eulerAngles.y, 0f);

        Quaternion gunRotation = Quaternion.LookRotation(targetPosition - gunBone.position, transform.up);
        gunRotation = Quaternion.Euler(ClampAngle(gunRotation.eulerAngles.x, minGunAngle, maxGunAngle), 0f, 0f);


        // The blend is 1 − e^(−headSpeed·dt): speed 1 at 60 fps gives about 0.016 per frame.
        headBone.rotation = Quaternion.Slerp(headBone.rotation,
            headRotation, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));

        gunBone.localRotation = Quaternion.Slerp(gunBone.localRotation,
            gunRotation, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));
    }

    private float ClampAngle(float angle, float min, float max)
    {
        // Euler angles arrive in 0–360, so 350 becomes −10 and stays inside the range, while 30
        // clamps to 18.
        if (angle > 180)
        {
            angle -= 360;
        }

        return Mathf.Clamp(angle, min, max);
    }
}

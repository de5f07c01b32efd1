/*
 * Turns a head bone toward a target's yaw and tilts a gun bone toward its pitch, clamped, in
 * LateUpdate so it runs after animation; both ease in at a rate set by headSpeed.
 */
using UnityEngine;

public class IKController : MonoBehaviour
{
    [Header("Head Settings")]
    public Transform target;
    public Transform headBone;
    public Transform gunBone;

    [Space(10)]
    public float minGunAngle = -40f;
    public float maxGunAngle = 18f;
    public float headSpeed = 1;

    void Start() 
    {

    }

    void LateUpdate()
    {
        Quaternion headRot = Quaternion.LookRotation(target.position - headBone.position, transform.up);
        headRot = Quaternion.Euler(0, headRot.eulerAngles.y, 0);

        Quaternion gunRot = Quaternion.LookRotation(target.position - gunBone.position, transform.up);
        // ClampAngle turns a pitch of 350 into -10, which is kept; 30 is cut to the default
        // maxGunAngle of 18.
        gunRot = Quaternion.Euler(ClampAngle(gunRot.eulerAngles.x, minGunAngle, maxGunAngle), 0, 0);

        // 1 - exp(-speed·dt) keeps the easing frame-rate independent: headSpeed 1 at dt 0.02 moves
        // about 2% of the remaining way.
        headBone.rotation = Quaternion.Slerp(headBone.rotation, headRot, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));
        gunBone.localRotation = Quaternion.Slerp(gunBone.localRotation, gunRot, 1 - Mathf.Exp(-headSpeed * Time.deltaTime));
    }

    private float ClampAngle(float angle, float min, float max)
    {
        if (angle > 180) angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}

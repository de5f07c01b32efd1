/*
 * Asset holding per-item hand data for IK: target position, rotation and weights for each hand,
 * whether that hand closes, the held item's offset, and whether arm animation is locked.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New IK settings", menuName = "IK/IKsettings")]
public class IKsettings : ScriptableObject
{
    [Header("Right Hand Settings")]
    public bool useRightHand;
    public Vector3 rightHandPosition;
    public Vector3 rightHandRotation;
    public bool closeRightHand;
    public float rightPositionWeight;
    public float rightRotationWeight;

    [Header("Left Hand Settings")]
    public bool useLeftHand;
    public Vector3 leftHandPosition;
    public Vector3 leftHandRotation;
    public bool closeLeftHand;
    public float leftPositionWeight;
    public float leftRotationWeight;

    [Header("Item Settings")]
    public Vector3 itemPosition;
    public Vector3 itemRotation;

    [Header("Lock arm Animation")]
    public bool lockArmAnimation;
}

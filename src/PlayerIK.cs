/*
 * Places the hands and the held item from the equipped item's IK settings during the animator's IK
 * pass. While activeIK is set, each OnAnimatorIK applies the item's right and left hand goals,
 * grip layers, arm-mask weight and hold offset. While it is cleared, all those weights drop to
 * zero. UseIK clears activeIK by itself once nothing is equipped and the building gun is hidden.
 * RefreshItemSettings lets other code move the hold point for the selected slot outside the IK
 * pass.
 */
using UnityEngine;

public class PlayerIK : MonoBehaviour 
{

	[Header("Right Hand")]
	public GameObject handRight;
	public Transform ikRight;

	[Header("Left Hand")]
	public GameObject handLeft;
	public Transform ikLeft;

	[Space(10)]
	public bool activeIK;
	public Transform holdParent;

	private Animator animator;

	public static PlayerIK instance;

	void Awake()
	{
		instance = this;
	}

	void Start () 
	{
		animator = GetComponent<Animator>();
	}
	
	void OnAnimatorIK()
	{
		if(!animator) 
			return;

		if(activeIK)
		{
			UseIK();
		}
		else
		{
			DisablefIK();
		}
	}

	private void UseIK()
	{
		// Clearing activeIK here means DisablefIK runs on the next IK pass, not this one.
		if(EquipItem.instance.currentEquipped.empty && !BuildingGun.instance.show)
		{
			activeIK = false;
			return;
		}

		IKsettings ikSettings = EquipItem.instance.currentItem.ikSettings;

		if(ikSettings.useRightHand)
		SetRightHand(ikSettings);

		if(ikSettings.useLeftHand)
		SetLeftHand(ikSettings);

		LockArmAnimation(ikSettings);
		
		SetItem(ikSettings);
	}

	public void RefreshItemSettings()
	{
		int slotID = PlayerInventoryNavigation.instance.selectedSlotID;
		
		// An empty selected slot leaves the hold point where it was.
		if(ItemManager.GetInventorySlotFromID(slotID).empty)
			return;

		IKsettings ikSettings = ItemManager.GetInventorySlotFromID(slotID).inventoryItem.item.ikSettings;
		
		SetItem(ikSettings);
	}

	private void SetRightHand(IKsettings settings)
	{
		int layerIndex = animator.GetLayerIndex("Right_Hand");
		// Grip layers are fully on or off: closeRightHand gives weight 1, otherwise 0.
		float layerValue = settings.closeRightHand ? 1 : 0;

		animator.SetLayerWeight(layerIndex, layerValue);

		// The target is placed in local space first, then its world position and rotation become
		// this pass's IK goal.
		ikRight.localPosition = settings.rightHandPosition;
		ikRight.localRotation = Quaternion.Euler(settings.rightHandRotation);
		
		animator.SetIKPositionWeight(AvatarIKGoal.RightHand, settings.rightPositionWeight);
		animator.SetIKRotationWeight(AvatarIKGoal.RightHand, settings.rightRotationWeight);

		animator.SetIKPosition(AvatarIKGoal.RightHand, ikRight.position);
		animator.SetIKRotation(AvatarIKGoal.RightHand, ikRight.rotation);
	}

	private void SetLeftHand(IKsettings settings)
	{
		int layerIndex = animator.GetLayerIndex("Left_Hand");
		float layerValue =  settings.closeLeftHand ? 1 : 0;

		animator.SetLayerWeight(layerIndex, layerValue);

		ikLeft.localPosition = settings.leftHandPosition;
		ikLeft.localRotation = Quaternion.Euler(settings.leftHandRotation);

		animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, settings.leftPositionWeight);
		animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, settings.leftRotationWeight);

		animator.SetIKPosition(AvatarIKGoal.LeftHand, ikLeft.position);
		animator.SetIKRotation(AvatarIKGoal.LeftHand, ikLeft.rotation);
	}

	private void SetItem(IKsettings settings)
	{
		holdParent.localPosition = settings.itemPosition;
		holdParent.localRotation = Quaternion.Euler(settings.itemRotation);
	}

	private void LockArmAnimation(IKsettings settings)
	{
		int layerIndex = animator.GetLayerIndex("Arm_Mask");
		// Arm_Mask gets a partial weight of 0.35 when lockArmAnimation is set, otherwise 0.
		float lockAnim =  settings.lockArmAnimation ? 0.35f : 0f;

		animator.SetLayerWeight(layerIndex, lockAnim);
	}

	private void DisablefIK()
	{
		// Zeroes the arm mask, both grip layers and both hand goal weights; the old IK positions
		// remain but have no effect at weight 0.
		int layerIndex = animator.GetLayerIndex("Arm_Mask");
		animator.SetLayerWeight(layerIndex, 0);

		layerIndex = animator.GetLayerIndex("Right_Hand");
		animator.SetLayerWeight(layerIndex, 0);

		animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
		animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);

		layerIndex = animator.GetLayerIndex("Left_Hand");
		animator.SetLayerWeight(layerIndex, 0);

		animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
		animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);
	}

}

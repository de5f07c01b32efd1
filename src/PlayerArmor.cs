/*
 * Rebuilds the player's visible armor and defense total from the armor inventory. SetArmor clears
 * the meshes parented under the body and resets blend shapes. Then, for each inventory entry, it
 * adds the armor's defense, spawns its skinned mesh bound to the body's skeleton, and either
 * applies a blend shape or hides the hat. ChangeMaterials later reads the ArmorInfo attached to
 * each spawned mesh, so armor meshes must be created through TransferMesh. The slot helpers map
 * armor types to slot indices for equip checks, and other scripts read hasShoes through the static
 * instance.
 */
using UnityEngine;
using TMPro;

public class PlayerArmor : MonoBehaviour
{

	//VARIABLES
	public SkinnedMeshRenderer playerBody;
	public SkinnedMeshRenderer hat;
	public TextMeshProUGUI defenseText;
	public CustomInventory armorInventory;

	[HideInInspector]
	public bool hasActivePotion;

	[Space(10)]
	public Material normalBodyMat;
	public Material menuBodyMat;

	//private
	private int _defense;
	/// <summary>
	/// Setting defense also writes the number to defenseText, so each addition in SetArmor updates
	/// the label.
	/// </summary>
	public int defense
	{
		get
		{
			return _defense;
		}
		set
		{
			_defense = value;
			defenseText.text = _defense.ToString();
		}
	}
	[HideInInspector]
	public bool hasShoes;

	public static PlayerArmor instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		SetArmor();
	}

	public void SetArmor()
	{
		// Clearing first stops meshes from piling up when SetArmor runs again after the inventory
		// changes.
		AllObjects.DestroyInsideParent(playerBody.transform);
		
		BlendShapesReset();

		defense = 0;

		foreach (var item in armorInventory.items)
		{
			// The cast throws InvalidCastException if an entry is not an Armor.
			Armor armor = (Armor)item.item;
			defense += armor.defense;
			TransferMesh(armor.mesh, armor);
			SetBlendShapes(armor.armorType, armor);
		}

		// New meshes start with their prefab material, so while the character window is open they
		// switch to menu materials at once.
		if(PlayerMenu.instance.characterWindow.activeSelf)
		{
			ChangeMaterials(false);
		}
	}

	private void SetBlendShapes(ArmorType armorType, Armor armor)
	{
		if(armorType == ArmorType.legs)
		{
			playerBody.SetBlendShapeWeight(0, armor.blendStrength);
		}
		else if(armorType == ArmorType.shoes)
		{
			playerBody.SetBlendShapeWeight(1, armor.blendStrength);
			hasShoes = true;
		}
		else if(armorType == ArmorType.torso)
		{
			playerBody.SetBlendShapeWeight(2, armor.blendStrength);
		}
		else if(armorType == ArmorType.head)
		{
			hat.enabled = false;
		}
	}

	private void BlendShapesReset()
	{
		hasShoes = false;
		hat.enabled = true;

		playerBody.SetBlendShapeWeight(0, 0);
		playerBody.SetBlendShapeWeight(1, 0);
		playerBody.SetBlendShapeWeight(2, 0);
	}

	private void TransferMesh(SkinnedMeshRenderer mesh, Armor armor)
	{
		SkinnedMeshRenderer newRenderer = Instantiate(mesh);
		newRenderer.transform.parent = playerBody.transform;
		
		// Sharing the body's bones and root bone makes the armor mesh deform with the player's
		// skeleton.
		newRenderer.bones = playerBody.bones;
		newRenderer.rootBone = playerBody.rootBone;

		newRenderer.gameObject.AddComponent<ArmorInfo>().currentArmor = armor;
	}

	/// <summary>
	/// Slot indices: head 0, torso 1, legs 2, and every other type, such as shoes, 3.
	/// </summary>
	public int GetTargetIndex(Armor armor)
	{
		if(armor.armorType == ArmorType.head)
		{
			return 0;
		}
		else if(armor.armorType == ArmorType.torso)
		{
			return 1;
		}
		else if(armor.armorType == ArmorType.legs)
		{
			return 2;
		}
		else
		{
			return 3;
		}
	}

	public bool HasCorrectSlot(Item item, int index)
	{
		if(!IsItemArmor(item))
			return false;

		Armor armor = (Armor)item;

		if(GetTargetIndex(armor) == index)
		{
			return true;
		}
		return false;
	}

	private bool IsItemArmor(Item item)
	{
		// This is an exact type match, so a subclass of Armor does not count as armor.
		if(item.GetType() == typeof(Armor))
			return true;

		return false;
	}

	public void ChangeMaterials(bool outline)
	{
		// Passing true picks the normal materials and false picks the menu ones.
		Material material = outline ? normalBodyMat : menuBodyMat;
		playerBody.material = material;

		foreach (Transform item in playerBody.transform)
		{
			SkinnedMeshRenderer itemSkinnedMesh = item.GetComponent<SkinnedMeshRenderer>();
			ArmorInfo info = itemSkinnedMesh.GetComponent<ArmorInfo>();

			Material armorMaterial = outline ? info.currentArmor.normalMaterial : info.currentArmor.menuMaterial;
			itemSkinnedMesh.material = armorMaterial;
		}
	}

	public void RefreshArmorSlots()
	{
		foreach (Transform item in GetComponent<CustomInventory>().slotsParent)
		{
			var armorSlot = item.GetComponent<ArmorSlot>();
			armorSlot.ForceRefresh();
		}
	}

}

using UnityEngine;

[CreateAssetMenu(fileName = "New Armor", menuName = "Inventory/Armor")]
public class Armor : Item
{
	public int defense;
	public ArmorType armorType;

	[Space(10)]
	public SkinnedMeshRenderer mesh;
	public float blendStrength;     // body blend shape weight under this piece
	public Material normalMaterial;
	public Material menuMaterial;
}

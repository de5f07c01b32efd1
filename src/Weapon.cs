using UnityEngine;

/// <summary>
/// A held weapon or tool; it wears down by selfDamage times the base wear of each use.
/// </summary>
[CreateAssetMenu(fileName = "New Weapon", menuName = "Inventory/Weapon")]
public class Weapon : Item
{
	public int damage;
	public GameObject prefab;       // held model
	public float selfDamage = 1f;

	public float CalculateSelfDamage(float baseDamage)
	{
		return baseDamage * selfDamage;
	}

	/// <summary>
	/// Wear added on top of a hit's base wear, so the total is baseDamage * selfDamage.
	/// </summary>
	public float CalculateExtraSelfDamage(int baseDamage)
	{
		return baseDamage * (selfDamage - 1f);
	}
}

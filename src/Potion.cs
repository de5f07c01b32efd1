/*
 * Inventory item asset holding a potion's EffectType, an instant flag and a points-per-second
 * amount.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Potion", menuName = "Inventory/Potion")]
public class Potion : Item
{
	public EffectType type;
	public bool instant;
	public int pointsPerSecond;
}

using UnityEngine;

[CreateAssetMenu(fileName = "New Seed", menuName = "Inventory/Seed")]
public class Seed : Item
{
	public Food food;               // crop it grows into
	public GameObject prefab;       // seedling on a farm
	public int growingTime;         // seconds
}

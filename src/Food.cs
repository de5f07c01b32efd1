using UnityEngine;

[CreateAssetMenu(fileName = "New Food", menuName = "Inventory/Food")]
public class Food : Item
{
	public int foodPoints;
	public int healthPoints;

	[Space(10)]
	public GameObject prefab;       // grown crop on a farm
}

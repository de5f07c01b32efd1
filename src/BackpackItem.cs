using UnityEngine;

[CreateAssetMenu(fileName = "New Backpack Item", menuName = "Inventory/BackpackItem")]
public class BackpackItem : Item
{
	public GameObject itemPrefab;   // model fixed on the backpack
}

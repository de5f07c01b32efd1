using UnityEngine;

/// <summary>
/// Drops items into the world as pickups from the object pools.
/// </summary>
public class DropManager : MonoBehaviour
{
	public static DropManager instance;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A floating bubble showing the item's sprite, as loot and building materials drop.
	/// </summary>
	public void DropBubble(Item item, int amount, Vector3 pos)
	{
		GameObject drop = ObjectPooler.instance.SpawnPermanent("DropCrafting", pos, Quaternion.identity);
		// Kept inactive while its item is set up.
		drop.SetActive(false);

		TakeItem takeItem = drop.transform.GetChild(0).GetComponent<TakeItem>();
		takeItem.itemPackage = new ItemPackage(item, amount);

		if (item.sprite != null)
		{
			takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = item.sprite;
		}

		drop.SetActive(true);
	}

	/// <summary>
	/// A package pickup; the returned package is the one the pickup holds, so raising its amount
	/// adds to the pickup.
	/// </summary>
	public ItemPackage DropPackage(Item item, int amount, Vector3 pos)
	{
		GameObject drop = ObjectPooler.instance.SpawnPermanent("DropItem", pos, Quaternion.identity);

		ItemPackage itemPackage = new ItemPackage(item, amount);
		drop.GetComponent<TakeItem>().itemPackage = itemPackage;

		return itemPackage;
	}
}

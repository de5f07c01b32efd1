using UnityEngine;

/// <summary>
/// An inventory item asset. Its kinds (Food, Seed, Armor, Weapon, Potion, Ore, BackpackItem) are told
/// apart by exact type.
/// </summary>
[CreateAssetMenu(fileName = "New Item", menuName = "Inventory/Item")]
public class Item : ScriptableObject
{
	public int id;
	public string name;
	public string description;
	public string tag;              // tool or use tag, e.g. "Axe", "WaterBucket", "ready"

	[Space(10)]
	public Texture icon;
	public Sprite sprite;           // shown on dropped bubbles, may be empty
	public bool stackable;

	[Space(10)]
	public GameObject holdPrefab;   // model held in hand
	public IKsettings ikSettings;

	public string GetName()
	{
		string localizatedName = LanguageManager.GetItemName(id);

		if (string.IsNullOrEmpty(localizatedName))
		{
			localizatedName = name;
		}

		return localizatedName;
	}

	public string GetDescription()
	{
		string localizatedDescription = LanguageManager.GetItemDescription(id);

		if (string.IsNullOrEmpty(localizatedDescription))
		{
			localizatedDescription = description;
		}

		return localizatedDescription;
	}
}

/*
 * Recipe asset for a crafting table. GetName and GetDescription look up localized text by id and
 * fall back to the asset's own fields when the lookup gives null or an empty string.
 */
using UnityEngine;

/// <summary>
/// A crafting table recipe: the item made, its materials and the skill levels it needs.
/// </summary>
[CreateAssetMenu(fileName = "New Table Item", menuName = "Crafting/TableItem")]
public class TableItem : ScriptableObject
{
	public int id;
	/// <summary>
	/// This field hides UnityEngine.Object.name, so name read through a TableItem reference is this
	/// text, not the asset's name.
	/// </summary>
	public string name;
	public string description;
	public TableItemType tableType;

	[Space(10)]
	public Item readyItem;
	public RequiredItems[] required;

	[Header("Required skills")]
	public int technology;
	public int blacksmithing;
	public int alchemy;

	public string GetName()
	{
		string localizatedName = LanguageManager.GetTableItemName(id);

		if (string.IsNullOrEmpty(localizatedName))
		{
			localizatedName = name;
		}

		return localizatedName;
	}

	public string GetDescription()
	{
		string localizatedDescription = LanguageManager.GetTableItemDescription(id);

		if (string.IsNullOrEmpty(localizatedDescription))
		{
			localizatedDescription = description;
		}

		return localizatedDescription;
	}
}

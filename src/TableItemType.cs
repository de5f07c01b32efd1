/// <summary>
/// Four table item kinds, Crafting through Alchemy, valued zero to three.
/// </summary>
public enum TableItemType
{
	Crafting, 
	Armor, 
	Weapon, 
	Alchemy
}

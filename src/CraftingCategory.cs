/// <summary>
/// Six crafting categories, with None last at underlying value five.
/// </summary>
public enum CraftingCategory
{
	Farming, 
	Walls,
	Energy,
	Crafting,
	Blueprint,
	None
}

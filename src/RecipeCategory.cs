/// <summary>
/// Seven recipe categories, Farming through Oxygen, numbered zero to six.
/// </summary>
public enum RecipeCategory
{
	Farming, 
	Cooking, 
	Electricity, 
	Smelting, 
	Mining, 
	Brewing,
	Oxygen
}

/// <summary>
/// Eight cursor kinds; Normal is zero and so the enum's default value.
/// </summary>
public enum CursorType
{
	Normal, 
	Axe, 
	Pickaxe, 
	Take, 
	Chest, 
	Destroy, 
	Hide,
	Drag
}

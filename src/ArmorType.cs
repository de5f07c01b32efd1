/// <summary>
/// Four armor slot values, numbered zero to three in declaration order.
/// </summary>
public enum ArmorType
{
	head, 
	torso, 
	legs,
	shoes
}

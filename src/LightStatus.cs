/// <summary>
/// Three light states (Normal, Soon and Attack) with values zero to two.
/// </summary>
public enum LightStatus
{
	Normal, 
	Soon,
	Attack
}

/// <summary>
/// Five music states; Day is zero, the enum's default value.
/// </summary>
public enum MusicState
{
	Day, 
	Night, 
	Oxygen, 
	Fight, 
	BaseAttack
}

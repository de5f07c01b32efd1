/// <summary>
/// Four difficulty levels in declaration order, Peaceful at zero up to Hard at three.
/// </summary>
public enum DifficultyLevel
{
	Peaceful, 
	Easy, 
	Normal, 
	Hard
}

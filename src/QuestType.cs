/// <summary>
/// Three quest states (New, Updated and Done), valued zero to two.
/// </summary>
public enum QuestType
{
	New, 
	Updated, 
	Done
}

/// <summary>
/// Contract with one method, GetName, which returns a string.
/// </summary>
public interface IName
{
	string GetName();
}

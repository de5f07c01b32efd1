/// <summary>
/// Contract that requires parameterless Save and Load methods, both returning void.
/// </summary>
public interface ISave
{
	void Save();
	void Load();
}

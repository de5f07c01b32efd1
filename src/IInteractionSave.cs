/// <summary>
/// Same Save and Load pair as ISave, but declared as a distinct interface type.
/// </summary>
public interface IInteractionSave
{
	void Save();
	void Load();
}

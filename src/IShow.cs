/// <summary>
/// Contract pairing ShowWindow and HideWindow, both parameterless and void.
/// </summary>
public interface IShow {
	void ShowWindow();
	void HideWindow();
}

/// <summary>
/// Contract with paired enableItem and disableItem calls, both without arguments.
/// </summary>
public interface IBackpackAction {
	void enableItem();
	void disableItem();
}

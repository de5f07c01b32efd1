/// <summary>
/// Single-method contract exposing InstantDestroy, with no arguments or result.
/// </summary>
public interface IDestroyInstant {
	void InstantDestroy();
}

/// <summary>
/// Three grid options, written in lowercase: one, half and none.
/// </summary>
public enum GridType {
	one, half, none
}

/// <summary>
/// Three effect kinds (Health, Oxygen and Armor), valued zero to two.
/// </summary>
public enum EffectType {
	Health,
	Oxygen,
	Armor
}

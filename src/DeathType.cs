/// <summary>
/// Three death causes plus None, which has underlying value three.
/// </summary>
public enum DeathType
{
    Oxygen,
    Health,
    Hunger,
    None
}

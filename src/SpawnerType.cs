/// <summary>
/// Two spawner kinds, permanent and respawn (both lowercase), valued zero and one.
/// </summary>
public enum SpawnerType
{
	permanent, 
	respawn
}

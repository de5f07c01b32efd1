/// <summary>
/// Four biome values, Forest through Swamp, with underlying integers zero to three.
/// </summary>
public enum BiomeType
{
	Forest, 
	Desert,
	RedDesert,
	Swamp
}

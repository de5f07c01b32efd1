/// <summary>
/// Three energy roles (producer, store and user), valued zero to two.
/// </summary>
public enum ConnectionType {
	EnergyProducer, 
	EnergyStore, 
	EnergyUser
}

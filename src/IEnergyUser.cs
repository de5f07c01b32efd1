/// <summary>
/// Contract whose one method receives an EnergyUser argument and returns nothing.
/// </summary>
public interface IEnergyUser {
	void GetEnergy(EnergyUser energyUser);
}

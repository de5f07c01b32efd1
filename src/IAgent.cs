/// <summary>
/// Agent contract with a settable Spawner reference and a patrol-target setter taking a Vector3.
/// </summary>
public interface IAgent
{
	Spawner currentSpawner
	{
		get;
		set;
	}

	void SetPatrolTarget(UnityEngine.Vector3 target);
}

/// <summary>
/// Same shape as Connection, but holds Vector3 positions instead of GameObjects.
/// </summary>
[System.Serializable]
public struct ConnectionStatic {
	public UnityEngine.Vector3 pointA;
	public UnityEngine.Vector3 pointB;
	public UnityEngine.LineRenderer line;
}

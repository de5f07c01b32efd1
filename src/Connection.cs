/// <summary>
/// Serializable pair of GameObjects A and B, each pair with one LineRenderer.
/// </summary>
[System.Serializable]
public struct Connection {
	public UnityEngine.GameObject pointA;
	public UnityEngine.GameObject pointB;
	public UnityEngine.LineRenderer line;
}

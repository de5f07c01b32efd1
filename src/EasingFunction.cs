/// <summary>
/// Delegate type that takes one float k and returns a float result.
/// </summary>
public delegate float EasingFunction(float k);

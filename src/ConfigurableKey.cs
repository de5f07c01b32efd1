/*
 * Asset holding a primary and an alternative key for one input.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New Key", menuName = "Input/Key")]
public class ConfigurableKey : ScriptableObject
{
    public KeyCode normalKey;
    public KeyCode alternativeKey;
}

/*
 * One difficulty preset holding raid blocking, stat multipliers and spawn time;
 * GameplayProfileManager picks one of these assets per difficulty level and exposes its values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Difficulty Level", menuName = "Gameplay/DifficultyLevel")]
public class DifficultyLevelAsset : ScriptableObject
{
    [Header("Raid Settings")]
    public bool blockRaids = false;

    [Header("Player Stats")]
    public float hungerTimeMultiplier = 1f;
    public float oxygenTimeMultiplier = 1f;

    [Header("Fight Stats")]
    public float damageTakenMultiplier = 1f;
    public float raidTimeMultiplier = 1f;
    public float spawnTime = 10f;
}

/*
 * Sets the global current biome whenever any collider enters this trigger.
 */
using UnityEngine;

public class BiomeTrigger : MonoBehaviour
{
    public BiomeType biomeType;

    private void OnTriggerEnter(Collider other) {
        DayNightCycle.instance.currentBiome = biomeType;
    }
}

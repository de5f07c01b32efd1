/*
 * Shows the biome object group that matches DayNightCycle's current biome and hides every other
 * group. SelectBiome runs at Start and can be called again later. Several entries with the same
 * biome type all become active.
 */
using UnityEngine;

public class ObjectActivator : MonoBehaviour
{
    public BiomeActivator[] biomes;

    public static ObjectActivator instance;

    void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        SelectBiome();
    }

    public void SelectBiome()
    {
        BiomeType biome = DayNightCycle.instance.currentBiome;
        UnactiveOtherBiomes(biome);
    }

    void UnactiveOtherBiomes(BiomeType currentBiome)
    {
        foreach (BiomeActivator biome in biomes)
        {
            if (biome.biomeType != currentBiome)
            {
                biome.biomeObjects.SetActive(false);
            }
            else 
            {
                biome.biomeObjects.SetActive(true);
            }
        }
    }
}

[System.Serializable]
public class BiomeActivator 
{
    public BiomeType biomeType;
    public GameObject biomeObjects;
}

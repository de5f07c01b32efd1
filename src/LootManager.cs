/*
 * A singleton set in Awake that hands out a uniformly random entry of lootObjects.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootManager : MonoBehaviour {

    public List<Item> lootObjects;

    public static LootManager instance;

    void Awake()
    {
        instance = this;
    }

    public Item GetRandomItem()
    {
        // The integer upper bound is exclusive, so each index from 0 to Count-1 can be picked.
        int index = Random.Range(0, lootObjects.Count);

        return lootObjects[index];
    }
}

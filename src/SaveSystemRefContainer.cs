using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

/// <summary>
/// Registry of the scene objects whose state SaveManager saves; objects add and remove themselves
/// so that objects spawned at runtime are saved too.
/// </summary>
public class SaveSystemRefContainer : MonoBehaviour
{
    public static SaveSystemRefContainer instance;

    public List<FilterInteraction> oxygenFilters = new List<FilterInteraction>();
    public List<SwitchInteraction> switchInteractions = new List<SwitchInteraction>();
    public List<GiveQuestItem> giveQuestItems = new List<GiveQuestItem>();
    public List<TeleportMachineInteraction> teleportMachineInteractions = new List<TeleportMachineInteraction>();
    public List<BuildingBase> buildingBases = new List<BuildingBase>();
    public List<CookingInteraction> cookingInteractions = new List<CookingInteraction>();
    public List<ChestInteraction> chestInteractions = new List<ChestInteraction>();
    public List<Spawner> spawners = new List<Spawner>();

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rebuilds every list with a scene-wide search, replacing whatever was registered before.
    /// </summary>
    void GetDefaultData()
    {
        oxygenFilters = GameObject.FindObjectsOfType<FilterInteraction>().ToList();
        switchInteractions = GameObject.FindObjectsOfType<SwitchInteraction>().ToList();
        giveQuestItems = GameObject.FindObjectsOfType<GiveQuestItem>().ToList();
        teleportMachineInteractions = GameObject.FindObjectsOfType<TeleportMachineInteraction>().ToList();
        buildingBases = GameObject.FindObjectsOfType<BuildingBase>().ToList();
        cookingInteractions = GameObject.FindObjectsOfType<CookingInteraction>().ToList();
        chestInteractions = GameObject.FindObjectsOfType<ChestInteraction>().ToList();
        spawners = GameObject.FindObjectsOfType<Spawner>().ToList();
    }

    /// <summary>
    /// Puts the object into the list for its type; a duplicate is ignored, and an object of any
    /// other type is silently not registered.
    /// </summary>
    public void AddToContainer(UnityEngine.Object item)
    {
        // Only the first matching type is used, so an object that fits more than one branch goes
        // into the earliest list.
        if (item is FilterInteraction)
        {
            FilterInteraction fItem = (FilterInteraction)item;
            if (!oxygenFilters.Contains(fItem))
            {
                oxygenFilters.Add(fItem);
            }
        }else if (item is SwitchInteraction)
        {
            SwitchInteraction fItem = (SwitchInteraction)item;
            if (!switchInteractions.Contains(fItem))
            {
                switchInteractions.Add(fItem);
            }
        }
        else if (item is GiveQuestItem)
        {
            GiveQuestItem fItem = (GiveQuestItem)item;
            if (!giveQuestItems.Contains(fItem))
            {
                giveQuestItems.Add(fItem);
            }
        }
        else if (item is TeleportMachineInteraction)
        {
            TeleportMachineInteraction fItem = (TeleportMachineInteraction)item;
            if (!teleportMachineInteractions.Contains(fItem))
            {
                teleportMachineInteractions.Add(fItem);
            }
        }
        else if (item is BuildingBase)
        {
            BuildingBase fItem = (BuildingBase)item;
            if (!buildingBases.Contains(fItem))
            {
                buildingBases.Add(fItem);
            }
        }
        else if (item is CookingInteraction)
        {
            CookingInteraction fItem = (CookingInteraction)item;
            if (!cookingInteractions.Contains(fItem))
            {
                cookingInteractions.Add(fItem);
            }
        }
        else if (item is ChestInteraction)
        {
            ChestInteraction fItem = (ChestInteraction)item;
            if (!chestInteractions.Contains(fItem))
            {
                chestInteractions.Add(fItem);
            }
        }
        else if (item is Spawner)
        {
            Spawner fItem = (Spawner)item;
            if (!spawners.Contains(fItem))
            {
                spawners.Add(fItem);
            }
        }
    }

    /// <summary>
    /// Removes the object from the list for its type; removing an object that is not registered
    /// does nothing.
    /// </summary>
    public void RemoveFromContainer(UnityEngine.Object item)
    {
        if (item is FilterInteraction)
        {
            FilterInteraction fItem = (FilterInteraction)item;
            if (oxygenFilters.Contains(fItem))
            {
                oxygenFilters.Remove(fItem);
            }
        }
        else if (item is SwitchInteraction)
        {
            SwitchInteraction fItem = (SwitchInteraction)item;
            if (switchInteractions.Contains(fItem))
            {
                switchInteractions.Remove(fItem);
            }
        }
        else if (item is GiveQuestItem)
        {
            GiveQuestItem fItem = (GiveQuestItem)item;
            if (giveQuestItems.Contains(fItem))
            {
                giveQuestItems.Remove(fItem);
            }
        }
        else if (item is TeleportMachineInteraction)
        {
            TeleportMachineInteraction fItem = (TeleportMachineInteraction)item;
            if (teleportMachineInteractions.Contains(fItem))
            {
                teleportMachineInteractions.Remove(fItem);
            }
        }
        else if (item is BuildingBase)
        {
            BuildingBase fItem = (BuildingBase)item;
            if (buildingBases.Contains(fItem))
            {
                buildingBases.Remove(fItem);
            }
        }
        else if (item is CookingInteraction)
        {
            CookingInteraction fItem = (CookingInteraction)item;
            if (cookingInteractions.Contains(fItem))
            {
                cookingInteractions.Remove(fItem);
            }
        }
        else if (item is ChestInteraction)
        {
            ChestInteraction fItem = (ChestInteraction)item;
            if (chestInteractions.Contains(fItem))
            {
                chestInteractions.Remove(fItem);
            }
        }
        else if (item is Spawner)
        {
            Spawner fItem = (Spawner)item;
            if (spawners.Contains(fItem))
            {
                spawners.Remove(fItem);
            }
        }
    }
}

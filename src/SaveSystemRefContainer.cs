/*
 * Registry of scene objects whose state goes into a save, one list per component type. SaveManager
 * walks these lists to build the switch, quest-giver, teleporter, building base, cooking pot,
 * chest and spawner records. Objects join and leave through AddToContainer and
 * RemoveFromContainer, which test the runtime type and change only the matching list. The lists
 * are public and serialized, so they can also be filled in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class SaveSystemRefContainer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; SaveManager reaches the lists through it, so this object must be awake before
    /// any save data is gathered.
    /// </summary>
    public static SaveSystemRefContainer instance;

    public List<FilterInteraction> oxygenFilters = new List<FilterInteraction>();
    public List<SwitchInteraction> switchInteractions = new List<SwitchInteraction>();
    public List<GiveQuestItem> giveQuestItems = new List<GiveQuestItem>();
    public List<TeleportMachineInteraction> teleportMachineInteractions = new List<TeleportMachineInteraction>();
    /// <summary>
    /// Read for the per-base records and, filtered by isActive, for the active base ids in the
    /// crafting data.
    /// </summary>
    public List<BuildingBase> buildingBases = new List<BuildingBase>();
    /// <summary>
    /// Cooking pots are saved only from this list, unlike furnaces and farms, which are found under
    /// builtItemsParent.
    /// </summary>
    public List<CookingInteraction> cookingInteractions = new List<CookingInteraction>();
    public List<ChestInteraction> chestInteractions = new List<ChestInteraction>();
    public List<Spawner> spawners = new List<Spawner>();

    private void Awake()
    {
        instance = this;
    }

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
    /// Tests types in a fixed order and stops at the first match; an object of any other type
    /// changes nothing.
    /// </summary>
    public void AddToContainer(UnityEngine.Object item)
    {
        if (item is FilterInteraction)
        {
            FilterInteraction filter = (FilterInteraction)item;
            // The Contains check keeps each object once, so registering twice, or registering one
            // already set in the Inspector, adds no duplicate entry and no duplicate save record.
            if (!oxygenFilters.Contains(filter))
            {
                oxygenFilters.Add(filter);
            }
        }else if (item is SwitchInteraction)
        {
            // Switches listed here are saved by GetSwitchInteractionData.
            SwitchInteraction switchInteraction = (SwitchInteraction)item;
            if (!switchInteractions.Contains(switchInteraction))
            {
                switchInteractions.Add(switchInteraction);
            }
        }
        else if (item is GiveQuestItem)
        {
            GiveQuestItem giveQuestItem = (GiveQuestItem)item;
            if (!giveQuestItems.Contains(giveQuestItem))
            {
                giveQuestItems.Add(giveQuestItem);
            }
        }
        else if (item is TeleportMachineInteraction)
        {
            // Teleport machines listed here are saved by GetTeleportMachinesData.
            TeleportMachineInteraction teleportMachine = (TeleportMachineInteraction)item;
            if (!teleportMachineInteractions.Contains(teleportMachine))
            {
                teleportMachineInteractions.Add(teleportMachine);
            }
        }
        else if (item is BuildingBase)
        {
            BuildingBase buildingBase = (BuildingBase)item;
            if (!buildingBases.Contains(buildingBase))
            {
                buildingBases.Add(buildingBase);
            }
        }
        else if (item is CookingInteraction)
        {
            CookingInteraction cookingInteraction = (CookingInteraction)item;
            if (!cookingInteractions.Contains(cookingInteraction))
            {
                cookingInteractions.Add(cookingInteraction);
            }
        }
        else if (item is ChestInteraction)
        {
            // Chests listed here are saved by GetChestsData.
            ChestInteraction chest = (ChestInteraction)item;
            if (!chestInteractions.Contains(chest))
            {
                chestInteractions.Add(chest);
            }
        }
        else if (item is Spawner)
        {
            // Spawners listed here are saved by GetSpawnersData.
            Spawner spawner = (Spawner)item;
            if (!spawners.Contains(spawner))
            {
                spawners.Add(spawner);
            }
        }
    }

    /// <summary>
    /// Mirrors AddToContainer: the object leaves only the list of its matched type, and an object
    /// that is absent or of another type leaves every list unchanged.
    /// </summary>
    public void RemoveFromContainer(UnityEngine.Object item)
    {
        if (item is FilterInteraction)
        {
            FilterInteraction filter = (FilterInteraction)item;
            // List.Remove drops only the first equal entry, which is enough because AddToContainer
            // never adds a second copy.
            if (oxygenFilters.Contains(filter))
            {
                oxygenFilters.Remove(filter);
            }
        }
        else if (item is SwitchInteraction)
        {
            SwitchInteraction switchInteraction = (SwitchInteraction)item;
            if (switchInteractions.Contains(switchInteraction))
            {
                switchInteractions.Remove(switchInteraction);
            }
        }
        else if (item is GiveQuestItem)
        {
            GiveQuestItem giveQuestItem = (GiveQuestItem)item;
            if (giveQuestItems.Contains(giveQuestItem))
            {
                giveQuestItems.Remove(giveQuestItem);
            }
        }
        else if (item is TeleportMachineInteraction)
        {
            TeleportMachineInteraction teleportMachine = (TeleportMachineInteraction)item;
            if (teleportMachineInteractions.Contains(teleportMachine))
            {
                teleportMachineInteractions.Remove(teleportMachine);
            }
        }
        else if (item is BuildingBase)
        {
            BuildingBase buildingBase = (BuildingBase)item;
            if (buildingBases.Contains(buildingBase))
            {
                buildingBases.Remove(buildingBase);
            }
        }
        else if (item is CookingInteraction)
        {
            CookingInteraction cookingInteraction = (CookingInteraction)item;
            if (cookingInteractions.Contains(cookingInteraction))
            {
                cookingInteractions.Remove(cookingInteraction);
            }
        }
        else if (item is ChestInteraction)
        {
            ChestInteraction chest = (ChestInteraction)item;
            if (chestInteractions.Contains(chest))
            {
                chestInteractions.Remove(chest);
            }
        }
        else if (item is Spawner)
        {
            Spawner spawner = (Spawner)item;
            // Once removed, a spawner no longer gets a record from GetSpawnersData.
            if (spawners.Contains(spawner))
            {
                spawners.Remove(spawner);
            }
        }
    }
}

/*
 * Gathers all the state written to one save file; AutoSaveManager turns this object into JSON with
 * JsonUtility, and only public fields take part. Fields with initializers start as empty objects
 * or lists, while the rest stay null until whatever fills the container assigns them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DataContainer
{
    public SaveInfoData saveInfo = new SaveInfoData();
    public StatsData statsData = new StatsData();
    public CurrentTimeData currentTime = new CurrentTimeData();

    public PlayerData playerData;
    /// <summary>
    /// The inventory, armor and backpack lists all use InventoryItemData as their entry type.
    /// </summary>
    public List<InventoryItemData> inventoryItems;
    public List<InventoryItemData> armorItems;
    public List<InventoryItemData> backpackItems;
    public OxygenData oxygenData;

    public List<Vector3> destroyedItems;
    public List<Vector3> dugTrees;

    public List<SwitchInteractionData> switchInteractions = new List<SwitchInteractionData>();
    public List<GiveInteractionData> giveInteractions = new List<GiveInteractionData>();
    public List<FilterData> filterDatas;

    public QuestContainer questContainer;
    public CraftingContainer craftingContainer;
    public List<MapMarkerData> mapMarkersData = new List<MapMarkerData>();
    public List<TeleportMachineData> teleportMachineData = new List<TeleportMachineData>();
    public List<BuildingBaseData> buildingBaseData = new List<BuildingBaseData>();
    public List<ChestData> chestsData = new List<ChestData>();
    public List<SpawnerData> spawnersData = new List<SpawnerData>();

    public List<int> spokenMessages = new List<int>();
    public List<int> displayedGuiMessages = new List<int>();
}

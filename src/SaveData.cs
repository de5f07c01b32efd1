/*
 * Writes and reads whole-game save files as JSON. Save and QuickAutoSave both gather every section
 * from SaveManager getters into one DataContainer. Save serializes it with JsonUtility and writes
 * it to the path, while QuickAutoSave returns it without touching the disk. Load parses a file and
 * passes each section to LoadManager in a fixed order. GetSaveImagePath parses the same format to
 * read one field.
 */
using System.IO;
using UnityEngine;

public class SaveData : MonoBehaviour
{
    /// <summary>
    /// Reads GameInfoManager.gameVersion on each access; SaveInfoData uses it as its default
    /// version.
    /// </summary>
    public static string version
    {
        get
        {
            return GameInfoManager.gameVersion;
        }
    }

    /// <summary>
    /// Reads the whole file as text and deserializes it into a DataContainer. A missing or
    /// unreadable file throws from File.ReadAllText.
    /// </summary>
    private static DataContainer LoadData(string path)
    {
        string file = File.ReadAllText(path);
        return JsonUtility.FromJson<DataContainer>(file);
    }

    public static void Save(string path, bool overwrite, bool autosave)
    {
        // The fields set here match those in QuickAutoSave, and each one has a loader in Load. A
        // new section has to appear in all three places to survive a save and load.
        DataContainer dataContainer = new DataContainer
        {
            saveInfo = SaveManager.GetSaveInfoData(path, overwrite, autosave),
            playerData = SaveManager.GetPlayerData(),
            statsData = SaveManager.GetStatsData(),
            inventoryItems = SaveManager.GetInventory(),
            armorItems = SaveManager.GetArmorInventory(),
            backpackItems = SaveManager.GetBackpackInventory(),

            currentTime = SaveManager.GetCurrentTimeData(),
            oxygenData = SaveManager.GetOxygenData(),
            destroyedItems = SaveManager.GetDestroyedItems(),
            dugTrees = SaveManager.GetDugTrees(),
            filterDatas = SaveManager.GetFilterDatas(),
            questContainer = SaveManager.GetQuestsData(),
            switchInteractions = SaveManager.GetSwitchInteractionData(),
            giveInteractions = SaveManager.GetGiveInteractionData(),
            mapMarkersData = SaveManager.GetMapMarkersData(),
            teleportMachineData = SaveManager.GetTeleportMachinesData(),

            buildingBaseData = SaveManager.GetBuildingBaseData(),
            craftingContainer = SaveManager.GetCraftingData(),
            chestsData = SaveManager.GetChestsData(),
            spawnersData = SaveManager.GetSpawnersData(),
            spokenMessages = SaveManager.GetPlayerSpokenMessages(),
            displayedGuiMessages = SaveManager.GetDisplayedGuiMessages()
        };
        string json = JsonUtility.ToJson(dataContainer);
        // CreateText creates or empties the file and is closed at once. WriteAllText then writes
        // the JSON, replacing any contents.
        File.CreateText(path).Close();
        File.WriteAllText(path, json);
    }

    public static DataContainer QuickAutoSave(string path, bool overwrite)
    {
        // Builds the same snapshot as Save, with autosave forced to true, and returns it to the
        // caller instead of writing it.
        DataContainer dataContainer = new DataContainer
        {
            saveInfo = SaveManager.GetSaveInfoData(path, overwrite, true),
            playerData = SaveManager.GetPlayerData(),
            statsData = SaveManager.GetStatsData(),
            inventoryItems = SaveManager.GetInventory(),
            armorItems = SaveManager.GetArmorInventory(),
            backpackItems = SaveManager.GetBackpackInventory(),

            currentTime = SaveManager.GetCurrentTimeData(),
            oxygenData = SaveManager.GetOxygenData(),
            destroyedItems = SaveManager.GetDestroyedItems(),
            dugTrees = SaveManager.GetDugTrees(),
            filterDatas = SaveManager.GetFilterDatas(),
            questContainer = SaveManager.GetQuestsData(),
            switchInteractions = SaveManager.GetSwitchInteractionData(),
            giveInteractions = SaveManager.GetGiveInteractionData(),
            mapMarkersData = SaveManager.GetMapMarkersData(),
            teleportMachineData = SaveManager.GetTeleportMachinesData(),

            buildingBaseData = SaveManager.GetBuildingBaseData(),
            craftingContainer = SaveManager.GetCraftingData(),
            chestsData = SaveManager.GetChestsData(),
            spawnersData = SaveManager.GetSpawnersData(),
            spokenMessages = SaveManager.GetPlayerSpokenMessages(),
            displayedGuiMessages = SaveManager.GetDisplayedGuiMessages()
        };
        return dataContainer;
    }
    public static void Load(string path)
    {
        DataContainer data = new DataContainer();
        data = LoadData(path);
        // A null result stops loading before any section is applied, so the scene keeps its
        // current state.
        if (data == null)
        {
            Debug.LogError("ERROR: DATA CONTAINER IS NULL");
            return;
        }
        LoadManager.LoadMapMarkers(data.mapMarkersData);
        LoadManager.LoadTeleportMahines(data.teleportMachineData);
        LoadManager.LoadBuildingBaseData(data.buildingBaseData);
        // Built items are recreated here, before the chests, cooking pots and other objects that
        // are later found by child index or position.
        LoadManager.LoadCraftingData(data.craftingContainer);
        LoadManager.SetPlayerData(data.playerData);
        LoadManager.LoadInventory(data.inventoryItems);
        LoadManager.LoadArmorInventory(data.armorItems);
        LoadManager.LoadBackpackInventory(data.backpackItems);
        LoadManager.LoadTime(data.currentTime);
        LoadManager.LoadOxygenData(data.oxygenData);
        LoadManager.LoadDestroyedItems(data.destroyedItems, data.dugTrees);
        LoadManager.LoadFilters(data.filterDatas);
        LoadManager.LoadQuestsData(data.questContainer);
        // Wait days are passed straight to DayNightCycle, after LoadTime has already set the clock
        // and the day.
        DayNightCycle.instance.LoadWaitDays(data.currentTime.waitDays);
        LoadManager.LoadSwitchInteractionsData(data.switchInteractions);
        LoadManager.LoadGiveInteractionsData(data.giveInteractions);
        LoadManager.LoadChestsData(data.chestsData);
        LoadManager.LoadSpawners(data.spawnersData);
        LoadManager.LoadPlayerSpokenMessages(data.spokenMessages);
        LoadManager.LoadDisplayedGuiMessages(data.displayedGuiMessages);
        LoadManager.LoadStatsData(data.statsData);
        // Slot settings such as difficulty and player name are applied after every other section.
        LoadManager.SetGameplaySettings(data.saveInfo);
    }

    public static string GetSaveImagePath(string path)
    {
        DataContainer data = new DataContainer();
        data = LoadData(path);
        // This reads and parses the whole save file just to get the image path; an empty file has
        // none.
        if (data == null)
            return null;
        return data.saveInfo.imagePath;
    }
}

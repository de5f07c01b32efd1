/*
 * Turns live game state into serializable data records and manages the save folder. The Get
 * methods read singletons such as PlayerStats, Inventory, QuestManager and DayNightCycle, or the
 * per-type lists in SaveSystemRefContainer, and copy ids, flags and transforms into fresh records;
 * GetDestroyedItems and GetDugTrees instead return SaveSystem's own lists. The path helpers pick
 * the first free numbered file name under persistentDataPath. GetSaveList, GetLastSavePath and
 * CheckAutosave each rescan the Saves folder and parse every .json file in it. The state getters
 * dereference scene singletons directly, so those objects must exist when they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public static class SaveManager
{
    public static SaveInfoData GetSaveInfoData(string savePath, bool overwrite, bool autosave)
    {
        // Autosaves carry no preview image; other saves request a screenshot whose path is stored
        // at once, though the capture finishes on a later frame. The timestamp uses the current
        // culture's format and is parsed back with DateTime.Parse to order the save list.
        SaveInfoData infoData = new SaveInfoData()
        {
            dateTime = System.DateTime.Now.ToString(),
            imagePath = autosave ? null : TakeScreenshot(savePath, overwrite),
            autosave = autosave,
            playerName = GameplayManager.playerName,
            isLocked = GameplayManager.isLocked,
            difficultyLevel = GameplayManager.currentDifficultyLevel
        };

        return infoData;
    }

    public static PlayerData GetPlayerData()
    {
        PlayerStats stats = PlayerStats.instance;
        PlayerSkills skills = PlayerSkills.instance;

        // Only the camera's yaw is stored, not its full rotation; the player's position and
        // rotation come from the PlayerStats object's transform.
        PlayerData playerData = new PlayerData()
        {
            position = stats.transform.position,
            rotation = stats.transform.rotation,
            cameraPosition = ThirdPersonCamera.instance.transform.position,
            cameraAngle = ThirdPersonCamera.instance.transform.rotation.eulerAngles.y,
            health = stats.currentHealth,
            hunger = stats.currentHunger,
            oxygen = stats.currentOxygen,
            technologyPoints = skills.technology,
            alchemyPoints = skills.alchemy,
            blacksmithingPoints = skills.blacksmithing,
            currentSlot = PlayerInventoryNavigation.instance.selectedSlotID,
            constantRun = PlayerController.instance.constantRun,
            hasExtraMarker = MapZoom.instance.isExtraMarkerActive,
            extraMarkerPosition = MapZoom.instance.currentExtraMarkerPosition
        };

        return playerData;
    }

    public static StatsData GetStatsData()
    {
        return AchievementsManager.instance.GetStatsData();
    }

    public static List<InventoryItemData> GetInventory()
    {
        // Each record keeps the item's id rather than the Item asset, plus amount, damaged flag
        // and slot; SaveSystem.allItems holds every Item resource loaded at startup.
        List<InventoryItem> items = Inventory.instance.items;

        List<InventoryItemData> ret = new List<InventoryItemData>();

        foreach (InventoryItem inventoryItem in items)
        {
            InventoryItemData itemData = new InventoryItemData
            {
                itemID = inventoryItem.item.id,
                amount = inventoryItem.amount,
                damaged = inventoryItem.damaged,
                slotID = inventoryItem.slotID
            };

            ret.Add(itemData);
          
        }
            
        return ret;
    }

    public static List<InventoryItemData> GetArmorInventory()
    {
        // Same record shape as GetInventory, read from the armor's own inventory list.
        List<InventoryItem> items = PlayerArmor.instance.armorInventory.items;

        List<InventoryItemData> ret = new List<InventoryItemData>();

        foreach (InventoryItem inventoryItem in items)
        {
            InventoryItemData itemData = new InventoryItemData
            {
                itemID = inventoryItem.item.id,
                amount = inventoryItem.amount,
                damaged = inventoryItem.damaged,
                slotID = inventoryItem.slotID
            };

            ret.Add(itemData);
        }

        return ret;
    }

    public static List<InventoryItemData> GetBackpackInventory()
    {
        // Same record shape again, for the backpack inventory.
        List<InventoryItem> items = PlayerBackpackExtensions.instance.backpackInventory.items;

        List<InventoryItemData> ret = new List<InventoryItemData>();

        foreach (InventoryItem inventoryItem in items)
        {
            InventoryItemData itemData = new InventoryItemData
            {
                itemID = inventoryItem.item.id,
                amount = inventoryItem.amount,
                damaged = inventoryItem.damaged,
                slotID = inventoryItem.slotID
            };

            ret.Add(itemData);
        }

        return ret;
    }

    public static CurrentTimeData GetCurrentTimeData()
    {
        DayNightCycle dayNight = DayNightCycle.instance;

        // Saves the clock together with the indoor state and the last outside position.
        CurrentTimeData timeData = new CurrentTimeData()
        {
            day = dayNight.day,
            time = dayNight.currentTime,
            inside = dayNight.inside,
            isDark = dayNight.isDark,
            lastOutsidePos = dayNight.lastOutsidePos,
            waitDays = dayNight.waitDays
        };

        return timeData;
    }

    public static OxygenData GetOxygenData()
    {
        OxygenData data = new OxygenData()
        {
            currentLevel = Oxygen.instance.currentLevel,
            currentBiome = DayNightCycle.instance.currentBiome
        };

        return data;
    }

    public static List<Vector3> GetDestroyedItems()
    {
        // Returns SaveSystem's list itself, so later changes to that list show up through this
        // reference too.
        return SaveSystem.instance.destroyedItems;
    }

    public static List<Vector3> GetDugTrees()
    {
        // Same for dug tree positions.
        return SaveSystem.instance.dugTrees;
    }

    public static List<FilterData> GetFilterDatas()
    {
        List<FilterData> ret = new List<FilterData>();

        // Filters are found by a scene search rather than a registry list; FindObjectsOfType skips
        // inactive objects by default, so a disabled filter is not saved.
        FilterInteraction[] filters = GameObject.FindObjectsOfType<FilterInteraction>();

        foreach (FilterInteraction filter in filters)
            ret.Add(filter.Save());

        return ret;
    }

    static List<int> GetQuestItems()
    {
        List<int> ret = new List<int>();

        // Quest items are stored as Item ids only, in list order.
        foreach(Item item in QuestInventory.instance.questItems)
        {
            ret.Add(item.id);
        }

        return ret;
    }

    static List<int> GetBlueprints()
    {
        List<int> ret = new List<int>();

        // Blueprints are stored as their CraftingItem ids.
        foreach (CraftingItem blueprint in BlueprintManager.instance.blueprints)
            ret.Add(blueprint.id);

        return ret;
    }

    static List<QuestData> GetQuests()
    {
        List<QuestData> ret = new List<QuestData>(); 

        // ToArray copies the list, so the loop reads a fixed snapshot.
        Quest[] quests = QuestManager.instance.quests.ToArray();

        for (int i = 0; i < quests.Length; i++)
        {
            QuestData questData = new QuestData()
            {
                questID = quests[i].id,
                isDone = quests[i].isDone,
                subquestsData = new List<SubquestData>()
            };

            // A subquest's saved id is its index in the subquests array, so reordering that array
            // would attach saved done flags to different subquests.
            for (int j = 0; j < quests[i].subquests.Length; j++)
            {
                SubquestData subquestData = new SubquestData()
                {
                    subquestID = j,
                    isDone = quests[i].subquests[j].isDone
                };

                questData.subquestsData.Add(subquestData);
            }

            ret.Add(questData);
        }

        return ret;
    }

    public static QuestContainer GetQuestsData()
    {
        QuestContainer container = new QuestContainer();
        Quest quest = QuestManager.instance.currentQuest;
        // With 12 quests and none current, the stored id is 13.
        int id = quest != null ? quest.id : QuestManager.instance.quests.Count + 1; //make sure that when all quest completed it won't take first one for current
        container.curretnQuestID = id;
        container.questsData = GetQuests();
        container.questItems = GetQuestItems();

        return container;
    }

    public static List<SwitchInteractionData> GetSwitchInteractionData()
    {
        List<SwitchInteractionData> ret = new List<SwitchInteractionData>();

        foreach(SwitchInteraction switchInter in SaveSystemRefContainer.instance.switchInteractions)
        {
            ret.Add(switchInter.GetData());
        }

        return ret;
    }

    public static List<GiveInteractionData> GetGiveInteractionData()
    {
        List<GiveInteractionData> ret = new List<GiveInteractionData>();

        foreach (GiveQuestItem giveItem in SaveSystemRefContainer.instance.giveQuestItems)
        {
            ret.Add(giveItem.GetData());
        }

        return ret;
    }

    public static List<MapMarkerData> GetMapMarkersData()
    {
        List<MapMarkerData> ret = new List<MapMarkerData>();
        // GetComponentsInChildren also returns a MapMarker on markersParent itself and, by
        // default, only active markers.
        MapMarker[] markers = Map.instance.markersParent.GetComponentsInChildren<MapMarker>();

        for(int i = 0; i < markers.Length; i++)
        {
            // The id is the sibling index under the marker's own parent, so it depends on
            // hierarchy order and is unique only among the direct children of markersParent.
            MapMarkerData markerData = new MapMarkerData()
            {
                id = markers[i].transform.GetSiblingIndex(),
                isActive = markers[i].isActive
            };

            ret.Add(markerData);
        }

        return ret;
    }

    public static List<TeleportMachineData> GetTeleportMachinesData()
    {
        List<TeleportMachineData> ret = new List<TeleportMachineData>();

        foreach (TeleportMachineInteraction machine in SaveSystemRefContainer.instance.teleportMachineInteractions)
        {
            TeleportMachineData data = new TeleportMachineData()
            {
                id = machine.id,
                isActive = machine.isActive
            };

            ret.Add(data);
        }

        return ret;
    }

    public static List<BuildingBaseData> GetBuildingBaseData()
    {
        List<BuildingBaseData> ret = new List<BuildingBaseData>();

        foreach (BuildingBase buildingBase in SaveSystemRefContainer.instance.buildingBases)
        {
            BuildingBaseData data = new BuildingBaseData()
            {
                id = buildingBase.baseID,
                timeInsideBase = buildingBase.timeInsideBase,
                showNotification = buildingBase.showAttackNotification
            };
            ret.Add(data);
        }

        return ret;
    }

    public static CraftingContainer GetCraftingData()
    {
        CraftingContainer container = new CraftingContainer();

        // Blueprints come first, then every built item under builtItemsParent with its transform
        // and CraftingItem id.
        container.blueprints = GetBlueprints();

        // By default only active children are returned, so a disabled built item is left out.
        BuiltItem[] builtItems = BuildingMode.instance.builtItemsParent.GetComponentsInChildren<BuiltItem>();

        foreach (BuiltItem builtItem in builtItems)
        {
            BuiltItemData data = new BuiltItemData()
            {
                position = builtItem.transform.position,
                rotation = builtItem.transform.rotation,
                craftingItemID = builtItem.craftingItem.id
            };

            container.builtItemsData.Add(data);
        }

        foreach (BuildingBase buildingBase in SaveSystemRefContainer.instance.buildingBases)
        {
            // Only bases flagged isActive have their ids listed here; GetBuildingBaseData records
            // every registered base.
            if (buildingBase.isActive)
                container.activeBases.Add(buildingBase.baseID);
        }

        // Farms, batteries and furnaces are found under builtItemsParent, while cooking pots come
        // from the SaveSystemRefContainer list, so a pot is saved only if registered there.
        FarmInteraction[] farms = BuildingMode.instance.builtItemsParent.GetComponentsInChildren<FarmInteraction>();

        foreach (FarmInteraction farm in farms)
        {
            FarmData data = farm.Save();
            container.farmsData.Add(data);
        }

            Battery[] batteries = BuildingMode.instance.builtItemsParent.GetComponentsInChildren<Battery>();

        foreach (Battery battery in batteries)
            container.batteriesData.Add(battery.Save());

        foreach (CookingInteraction cookingInteraction in SaveSystemRefContainer.instance.cookingInteractions)
        {
            container.CookingPotsData.Add(cookingInteraction.Save());
        }

        FurnaceInteraction[] furnaces = BuildingMode.instance.builtItemsParent.GetComponentsInChildren<FurnaceInteraction>();

        foreach (FurnaceInteraction furnace in furnaces)
            container.furnacesData.Add(furnace.Save());

        return container;
    }

    public static List<ChestData> GetChestsData()
    {
        List<ChestData> ret = new List<ChestData>();

        foreach(ChestInteraction chest in SaveSystemRefContainer.instance.chestInteractions)
        {
            // Each chest builds its own record through its Save method.
            ret.Add(chest.Save());
        }

        return ret;
    }

    public static List<SpawnerData> GetSpawnersData()
    {
        List<SpawnerData> ret = new List<SpawnerData>();

        foreach (Spawner spawner in SaveSystemRefContainer.instance.spawners)
        {
            // Each spawner likewise supplies its own record.
            ret.Add(spawner.Save());
        }

        return ret;
    }

    public static List<int> GetPlayerSpokenMessages()
    {
        // Returns the manager's list directly instead of building a copy here.
        return PlayerNotification.instance.displayedNotifications;
    }

    public static List<int> GetDisplayedGuiMessages()
    {
        return HelpNotification.instance.displayedMessages;
    }

    public static string GeneratePath(string name)
    {
        // Creating the folder first lets File.Exists and later writes work on a first run.
        string savePath = Path.Combine(Application.persistentDataPath, "Saves");

        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }

        int count = 0;
        bool fileExist = true;
        string fileName = name + ".json";
        string returnPath = Path.Combine(savePath, fileName);

        // Tries the bare name, then name1, name2 and so on, taking the first missing file: with
        // save.json and save2.json present, "save" yields save1.json.
        while (fileExist)
        {
            fileExist = File.Exists(returnPath);
            if (fileExist)
            {
                count++;
                fileName = name + count + ".json";
                returnPath = Path.Combine(savePath, fileName);
            }
        };
        return returnPath;
    }

    public static List<DataContainer> GetSaveList()
    {
        List <DataContainer> dataList = new List<DataContainer>();

        string savePath = Path.Combine(Application.persistentDataPath, "Saves");

        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }

        string[] paths = Directory.GetFiles(savePath, "*.json");
        for (int i = 0; i < paths.Length; i++)
        {
            // Reading sits outside the try, so an I/O failure is not caught here; only parse
            // failures are logged and skipped.
            string json = File.ReadAllText(paths[i]);
            try
            {
                DataContainer data = JsonUtility.FromJson<DataContainer>(json);
                // A null result is logged and the file left out.
                if (data != null)
                {
                    dataList.Add(data);
                    // The stored path is replaced with the file's real location, so a moved or
                    // copied save still refers to itself.
                    dataList[dataList.Count - 1].saveInfo.path = paths[i];
                }
                else
                {
                    Debug.Log("Mam nulla!");
                }
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        try
        {
            // Newest first by saved timestamp; if any timestamp fails to parse, the exception is
            // logged and the list keeps directory order.
            dataList = dataList.OrderByDescending(x => DateTime.Parse(x.saveInfo.dateTime)).ToList();

        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        // The first autosave in that order, the newest one when sorting worked, is then moved to
        // the top.
        foreach(DataContainer d in dataList)
        {
            if (d != null)
            {
                if (d.saveInfo.autosave)
                {
                    // The break right after Remove and Insert is required: enumerating a List
                    // after it has changed throws InvalidOperationException.
                    dataList.Remove(d);
                    dataList.Insert(0, d);
                    break;
                }
            }
        }

        return dataList;
    }

    public static string GetLastSavePath()
    {
        List<DataContainer> dataList = new List<DataContainer>();

        string savePath = Path.Combine(Application.persistentDataPath, "Saves");

        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }

        // Same scan as GetSaveList, but autosaves get no special place: the newest save of either
        // kind wins.
        string[] paths = Directory.GetFiles(savePath, "*.json");
        for (int i = 0; i < paths.Length; i++)
        {
            string json = File.ReadAllText(paths[i]);
            // As in GetSaveList, a malformed save file is skipped.
            DataContainer data;
            try
            {
                data = JsonUtility.FromJson<DataContainer>(json);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                continue;
            }
            if (data == null)
                continue;
            dataList.Add(data);
            dataList[dataList.Count - 1].saveInfo.path = paths[i];
        }

        try
        {
            dataList = dataList.OrderByDescending(x => DateTime.Parse(x.saveInfo.dateTime)).ToList();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        // No readable save gives null; if sorting failed, the first file in directory order is
        // returned.
        if (dataList.Count == 0)
        {
            return null;
        }
        return dataList[0].saveInfo.path;
    }

    public static bool CheckAutosave(ref string savePath)
    {
        List<DataContainer> dataList = new List<DataContainer>();

        string path = Path.Combine(Application.persistentDataPath, "Saves");

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // Returns at the first autosave in directory order and leaves savePath untouched when none
        // is found.
        string[] paths = Directory.GetFiles(path, "*.json");
        for (int i = 0; i < paths.Length; i++)
        {
            string json = File.ReadAllText(paths[i]);
            // FromJson is not wrapped in a try here, so a malformed file's exception reaches the
            // caller.
            DataContainer data = JsonUtility.FromJson<DataContainer>(json);
            if (data != null)
            {
                if (data.saveInfo.autosave)
                {
                    savePath = paths[i];
                    return true;
                }
            }
        }

        return false;
    }

    private static string GenerateScreenPath(string name)
    {
        string savePath = Path.Combine(Application.persistentDataPath, "Images");

        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }

        int count = 0;
        bool fileExist = true;
        string fileName = name + ".png";
        string returnPath = Path.Combine(savePath, fileName);

        // Same numbering as GeneratePath, applied to .png files under Images.
        while (fileExist)
        {
            fileExist = File.Exists(returnPath);
            if (fileExist)
            {
                count++;
                fileName = name + count + ".png";
                returnPath = Path.Combine(savePath, fileName);
            }
        };

        return returnPath;
    }

    private static string TakeScreenshot(string savePath, bool overwrite)
    {
        string screenPath = null;
        // Overwriting reuses the image path SaveData.GetSaveImagePath gives for the existing save;
        // otherwise a new numbered Save_img path is chosen.
        if (overwrite)
        {
            screenPath = SaveData.GetSaveImagePath(savePath);
        }
        else
        {
            screenPath = GenerateScreenPath("Save_img");
        }

        // This only starts the capture coroutine; the returned path names a file that appears
        // later.
        SaveSystem.instance.TakeScreenshot(screenPath);

        return screenPath;
    }

    public static Texture2D LoadPNG(string filePath)
    {
        Texture2D tex = null;
        if (File.Exists(filePath))
        {
            byte[] fileData = File.ReadAllBytes(filePath);
            // LoadImage resizes the texture to the PNG's real size, so 2×2 is just a placeholder;
            // a missing file returns null.
            tex = new Texture2D(2, 2); // Creates a texture object
            tex.LoadImage(fileData);
        }
        return tex;
    }
}

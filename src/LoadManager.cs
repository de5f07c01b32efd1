/*
 * Restores game state from a parsed save by writing each saved section into the matching scene
 * singletons and components. Each public method handles one section and replaces what that
 * component holds. Scene objects are matched to their saved entries by an id, by child index under
 * a parent, or by world position through a small overlap-sphere search. Item references are
 * rebuilt by id from assets loaded with Resources.LoadAll. SaveData.Load calls these methods in a
 * fixed order.
 */
using System.Linq;
using UnityEngine;

public static class LoadManager
{
    /// <summary>
    /// Copies the save-slot settings onto GameplayManager statics; SaveData.Load calls this last.
    /// </summary>
    public static void SetGameplaySettings(SaveInfoData data)
    {
        GameplayManager.currentDifficultyLevel = data.difficultyLevel;
        GameplayManager.playerName = data.playerName;
        GameplayManager.isLocked = data.isLocked;
    }

    public static void SetPlayerData(PlayerData data)
    {
        PlayerStats playerStats = PlayerStats.instance;
        PlayerSkills playerSkills = PlayerSkills.instance;
        CharacterController player = playerSkills.GetComponent<CharacterController>();

        playerStats.currentHealth = data.health;
        playerStats.currentHunger = data.hunger;
        playerStats.currentOxygen = data.oxygen;
        playerSkills.LoadSkills(data.technologyPoints, data.alchemyPoints, data.blacksmithingPoints);
        // The CharacterController on the PlayerSkills object is switched off while position and
        // rotation are written, then back on. An enabled controller can overwrite a direct
        // transform change, which would leave the player where they were.
        player.enabled = false;
        playerStats.transform.position = data.position;
        playerStats.transform.rotation = data.rotation;
        player.enabled = true;
        ThirdPersonCamera.instance.GetComponent<Camera>().transform.position = data.cameraPosition;
        ThirdPersonCamera.instance.SetRotation(data.cameraAngle);
        PlayerInventoryNavigation.instance.selectedSlotID = data.currentSlot;
        AutoRunButton.instance.LoadButton(data.constantRun);

        MapZoom.instance.isExtraMarkerActive = data.hasExtraMarker;
        MapZoom.instance.currentExtraMarkerPosition = data.extraMarkerPosition;
    }

    public static void LoadInventory(System.Collections.Generic.List<InventoryItemData> inventory)
    {
        // An empty path loads every Item asset under all Resources folders. Each saved entry is
        // matched by itemID, and First throws if no asset has that id. That would stop the load
        // partway, after the list has already been cleared.
        Item[] itemArray = Resources.LoadAll("", typeof(Item)).Cast<Item>().ToArray();
        Inventory instance = Inventory.instance;

        // The list is cleared before it is rebuilt, so loading replaces the inventory rather than
        // merging into it. An empty saved list leaves an empty inventory.
        instance.items.Clear();
        foreach (InventoryItemData data in inventory)
        {
            InventoryItem item = new InventoryItem(itemArray.First((Item x) => x.id == data.itemID), data.amount, data.slotID, data.damaged);
            instance.items.Add(item);
        }

        // Listeners are called once, after every item is in place, rather than once per item. The
        // null checks cover the case where nothing has subscribed.
        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }

    public static void LoadArmorInventory(System.Collections.Generic.List<InventoryItemData> inventory)
    {
        // Only Item assets under the Armor folder are searched, so a saved id outside that folder
        // makes First throw.
        Item[] itemArray = Resources.LoadAll("Armor", typeof(Item)).Cast<Item>().ToArray();
        PlayerArmor instance = PlayerArmor.instance;

        instance.armorInventory.items.Clear();
        foreach (InventoryItemData data in inventory)
        {
            InventoryItem item = new InventoryItem(itemArray.First((Item x) => x.id == data.itemID), data.amount, data.slotID, data.damaged);
            instance.armorInventory.items.Add(item);
        }
        // SetArmor runs once after the whole list is rebuilt, so it sees the final saved armor.
        instance.SetArmor();
    }

    public static void LoadBackpackInventory(System.Collections.Generic.List<InventoryItemData> inventory)
    {
        // Uses the same pattern as armor, with lookups limited to the BackpackItems folder and
        // SetBackpack applied once afterwards.
        Item[] itemArray = Resources.LoadAll("BackpackItems", typeof(Item)).Cast<Item>().ToArray();
        PlayerBackpackExtensions instance = PlayerBackpackExtensions.instance;

        instance.backpackInventory.items.Clear();
        foreach (InventoryItemData data in inventory)
        {
            InventoryItem item = new InventoryItem(itemArray.First((Item x) => x.id == data.itemID), data.amount, data.slotID, data.damaged);
            instance.backpackInventory.items.Add(item);
        }
        instance.SetBackpack();
    }

    public static void LoadTime(CurrentTimeData data)
    {
        DayNightCycle instance = DayNightCycle.instance;

        // The clock is loaded first, then the day and location flags are written directly. The day
        // counter display is refreshed from the day just set.
        instance.LoadTime(data.time);
        instance.day = data.day;
        instance.inside = data.inside;
        instance.isDark = data.isDark;
        instance.lastOutsidePos = data.lastOutsidePos;

        DayCounter.instance.SetNumber(instance.day);
    }

    public static void LoadOxygenData(OxygenData data)
    {
        Oxygen.instance.currentLevel = data.currentLevel;
        // The current biome is kept on DayNightCycle, not on Oxygen.
        DayNightCycle.instance.currentBiome = data.currentBiome;
    }

    public static void LoadDestroyedItems(System.Collections.Generic.List<Vector3> items, System.Collections.Generic.List<Vector3> dugTrees)
    {
        // SaveSystem keeps references to the list objects passed in, not copies. Each position is
        // then used to find its scene object and call Load on it.
        SaveSystem.instance.destroyedItems = items;
        SaveSystem.instance.dugTrees = dugTrees;
        foreach (Vector3 item in items)
        {
            LoadItem(item);
        }
        foreach (Vector3 item in dugTrees)
        {
            LoadItem(item);
        }
    }

    /// <summary>
    /// Colliders within a 0.5 radius of pos are gathered. The first one whose transform position
    /// passes Compare.Vector against pos, has an ISave component and is active gets Load called,
    /// and the search stops. If none qualifies, nothing happens. A collider that does not reach
    /// within 0.5 of the point is never considered.
    /// </summary>
    static void LoadItem(Vector3 pos)
    {
        foreach (Collider col in Physics.OverlapSphere(pos, 0.5f))
        {
            if (Compare.Vector(col.transform.position, pos))
            {
                if (col.GetComponent<ISave>() != null && col.gameObject.activeSelf)
                {
                    col.GetComponent<ISave>().Load();
                    return;
                }
            }
        }
    }

    public static void LoadFilters(System.Collections.Generic.List<FilterData> data)
    {
        // Each FilterInteraction in the scene looks up its saved entry by id. A filter with no
        // saved entry is passed null.
        var filters = GameObject.FindObjectsOfType<FilterInteraction>();
        for (int i = 0; i < filters.Length; i++)
        {
            FilterInteraction filter = filters[i];
            FilterData filterData = data.FirstOrDefault((x) => x.id == filter.id);
            filter.Load(filterData);
        }
    }

    static void LoadQuestItems(System.Collections.Generic.List<int> questItems)
    {
        // Each saved id adds one matching Item from the Quests folder to QuestInventory, so a
        // duplicate id adds the item twice. An unknown id makes First throw.
        Item[] itemArray = Resources.LoadAll("Quests", typeof(Item)).Cast<Item>().ToArray();
        foreach (int id in questItems)
        {
            Item item = itemArray.First((x) => x.id == id);
            QuestInventory.instance.questItems.Add(item);
        }
    }

    static void LoadBlueprints(System.Collections.Generic.List<int> blueprints)
    {
        // Each saved id adds one CraftingItem from the CraftingItems folder to BlueprintManager,
        // following the same rules as quest items.
        CraftingItem[] itemArray = Resources.LoadAll("CraftingItems", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();
        foreach (int id in blueprints)
        {
            CraftingItem item = itemArray.First((x) => x.id == id);
            BlueprintManager.instance.blueprints.Add(item);
        }
    }

    static void LoadQuests(System.Collections.Generic.List<QuestData> data)
    {
        foreach (var quest in QuestManager.instance.quests)
        {
            // A quest with no saved entry, e.g. one added after the save was made, keeps its state.
            var questData = data.FirstOrDefault((x) => x.questID == quest.id);
            if (questData == null)
                continue;

            quest.isDone = questData.isDone;
            // Subquests pair with saved entries by array index, not by subquestID. If the save has
            // fewer entries, the remaining subquests keep their state. Example: 4 subquests and 2
            // saved entries set indexes 0 and 1 only.
            for (int i = 0; i < quest.subquests.Length; i++)
            {
                if (i >= questData.subquestsData.Count)
                    break;
                bool isDone = questData.subquestsData[i].isDone;
                quest.subquests[i].isDone = isDone;
                // Only completed subquests replay their events through SetSubquestEvents; ones
                // saved as not done are just marked.
                if (isDone)
                {
                    QuestManager.instance.SetSubquestEvents(quest.subquests[i]);
                }
            }
        }
    }

    public static void LoadQuestsData(QuestContainer questContainer)
    {
        var quests = QuestManager.instance.quests;
        // An id greater than the quest count clears the current quest. Otherwise the quest is
        // searched by id, and no match also gives null. Example: with 5 quests, id 7 gives null
        // without a search, while id 3 gives the quest whose id is 3.
        if (questContainer.curretnQuestID > quests.Count)
        {
            QuestManager.instance.currentQuest = null;
        }
        else
        {
            QuestManager.instance.currentQuest = quests.FirstOrDefault((x) => x.id == questContainer.curretnQuestID);
        }
        LoadQuests(questContainer.questsData);
        LoadQuestItems(questContainer.questItems);

        // SetNewQuest runs after quest states and quest items are in place.
        QuestCheck.SetNewQuest();
    }

    public static void LoadSwitchInteractionsData(System.Collections.Generic.List<SwitchInteractionData> data)
    {
        // Switches are matched by switch_id, and a switch with no saved entry keeps its scene
        // state.
        var switches = GameObject.FindObjectsOfType<SwitchInteraction>();
        for (int i = 0; i < switches.Length; i++)
        {
            SwitchInteraction switchInteraction = switches[i];
            SwitchInteractionData switchInteractionData = data.FirstOrDefault((x) => x.id == switchInteraction.switch_id);
            if (switchInteractionData != null)
                switchInteraction.Load(switchInteractionData);
        }
    }

    public static void LoadGiveInteractionsData(System.Collections.Generic.List<GiveInteractionData> data)
    {
        // GiveQuestItem objects are matched by id, and ones with no saved entry keep their state.
        var giveInteractions = GameObject.FindObjectsOfType<GiveQuestItem>();
        for (int i = 0; i < giveInteractions.Length; i++)
        {
            GiveQuestItem giveInteraction = giveInteractions[i];
            GiveInteractionData giveInteractionData = data.FirstOrDefault((x) => x.id == giveInteraction.id);
            if (giveInteractionData != null)
                giveInteraction.Load(giveInteractionData);
        }
    }

    public static void LoadMapMarkers(System.Collections.Generic.List<MapMarkerData> data)
    {
        // Markers carry no saved id field. Their id is their sibling index under markersParent, so
        // changing the order of those children changes which saved entry each marker receives.
        var markers = Map.instance.markersParent.GetComponentsInChildren<MapMarker>();
        for (int i = 0; i < markers.Length; i++)
        {
            MapMarker marker = markers[i];
            MapMarkerData markerData = data.FirstOrDefault((x) => x.id == marker.transform.GetSiblingIndex());
            if (markerData != null)
            {
                marker.isActive = markerData.isActive;
            }
        }
    }

    public static void LoadTeleportMahines(System.Collections.Generic.List<TeleportMachineData> data)
    {
        // Teleport machines are matched by id, and ones with no saved entry keep their state.
        var telportMachines = GameObject.FindObjectsOfType<TeleportMachineInteraction>();
        for (int i = 0; i < telportMachines.Length; i++)
        {
            TeleportMachineInteraction telportMachine = telportMachines[i];
            TeleportMachineData telportMachineData = data.FirstOrDefault((x) => x.id == telportMachine.id);
            if(telportMachineData != null)
                telportMachine.Load(telportMachineData);
        }
    }

    public static void LoadBuildingBaseData(System.Collections.Generic.List<BuildingBaseData> data)
    {
        // The loop runs over the saved entries rather than the scene's bases. A saved id with no
        // base in the scene is skipped, and a base with no entry keeps its values.
        var bases = GameObject.FindObjectsOfType<BuildingBase>();

        foreach (var baseData in data)
        {
            BuildingBase baseObj = bases.FirstOrDefault((x) => x.baseID == baseData.id);
            if (baseObj != null)
            {
                baseObj.timeInsideBase = baseData.timeInsideBase;
                baseObj.showAttackNotification = baseData.showNotification;
            }
        }
    }

    public static void LoadCraftingData(CraftingContainer data)
    {
        LoadBlueprints(data.blueprints);

        Transform builtItemsParent = BuildingMode.instance.builtItemsParent;
        // Built items already in the scene are destroyed before the saved ones are created, so
        // loading twice does not make duplicates. Destruction waits for the end of the frame, so
        // they are taken off the parent now and the child indexes below are the new items'.
        AllObjects.DestroyInsideParent(builtItemsParent);
        builtItemsParent.DetachChildren();

        // Each instantiated prefab is appended as the next child of builtItemsParent. Saved child
        // index i therefore matches builtItemsData entry i only while every crafting item id
        // before it is found. An unknown id creates no child and shifts later indexes down by one.
        foreach (BuiltItemData builtItemData in data.builtItemsData)
        {
            CraftingItem itemObj = CraftingMenu.instance.craftingItems.FirstOrDefault((x) => x.id == builtItemData.craftingItemID);
            if (itemObj != null)
            {
                GameObject newBuiltItemGO = GameObject.Instantiate(itemObj.prefab, builtItemData.position, builtItemData.rotation, builtItemsParent);
                BuiltItem newBuiltItem = newBuiltItemGO.GetComponent<BuiltItem>();
                newBuiltItem.craftingItem = itemObj;
            }
        }

        var bases = GameObject.FindObjectsOfType<BuildingBase>();
        // This only sets isActive to true; bases that are not listed keep whatever flag they
        // already had.
        foreach (var baseID in data.activeBases)
        {
            // An unknown base id is skipped, as in LoadBuildingBaseData.
            BuildingBase baseObj = bases.FirstOrDefault((x) => x.baseID == baseID);
            if (baseObj != null)
                baseObj.isActive = true;
        }

        foreach (var farmData in data.farmsData)
        {
            // Farms, batteries and furnaces are found by indexID, the child index among the built
            // items just created. A child without the expected component is skipped.
            FarmInteraction farm = builtItemsParent.GetChild(farmData.indexID).GetComponent<FarmInteraction>();
            if (farm != null)
            {
                farm.Load(farmData);
            }
        }

        foreach (var batteryData in data.batteriesData)
        {
            Battery battery = builtItemsParent.GetChild(batteryData.indexID).GetComponent<Battery>();
            if (battery != null)
            {
                battery.amount = batteryData.amount;
            }
        }

        // Cooking pots are found by world position instead of by child index.
        foreach (var cookingPotData in data.CookingPotsData)
        {
            LoadCookingPot(cookingPotData);
        }

        foreach (var furnaceData in data.furnacesData)
        {
            FurnaceInteraction furnace = builtItemsParent.GetChild(furnaceData.indexID).GetComponent<FurnaceInteraction>();
            if (furnace != null)
            {
                furnace.Load(furnaceData);
            }
        }
    }

    public static void LoadChestsData(System.Collections.Generic.List<ChestData> data)
    {
        foreach (ChestData item in data)
        {
            // Each saved chest is matched by position, and its tag and items go to
            // ChestInteraction.Load.
            LoadChest(item.pos, item.tagChest, item.items);
        }
    }

    /// <summary>
    /// Uses the same 0.5 overlap search as LoadItem, but the first matching collider with a
    /// ChestInteraction wins, with no active check. If nothing matches, no chest is changed.
    /// </summary>
    static void LoadChest(Vector3 pos, string tag, System.Collections.Generic.List<InventoryItemData> items)
    {
        foreach (Collider col in Physics.OverlapSphere(pos, 0.5f))
        {
            if (Compare.Vector(col.transform.position, pos))
            {
                if (col.GetComponent<ChestInteraction>() != null)
                {
                    col.GetComponent<ChestInteraction>().Load(items, tag);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same position search, looking for a CookingInteraction, which receives the whole
    /// saved entry.
    /// </summary>
    static void LoadCookingPot(CookingPotData data)
    {
        foreach (Collider col in Physics.OverlapSphere(data.pos, 0.5f))
        {
            if (Compare.Vector(col.transform.position, data.pos))
            {
                if (col.GetComponent<CookingInteraction>() != null)
                {
                    col.GetComponent<CookingInteraction>().Load(data);
                    return;
                }
            }
        }
    }

    public static void LoadSpawners(System.Collections.Generic.List<SpawnerData> data)
    {
        // Spawners are matched by world position, and ones with no saved entry keep their state.
        var spawners = GameObject.FindObjectsOfType<Spawner>();
        foreach (Spawner spawner in spawners)
        {
            SpawnerData spawnerData = GetSpawner(data, spawner.transform.position);
            if (spawnerData != null)
                spawner.Load(spawnerData);
        }
    }

    /// <summary>
    /// Does a linear scan that returns the first saved entry whose position passes Compare.Vector
    /// against pos, or null. With duplicate positions, the earliest entry wins.
    /// </summary>
    static SpawnerData GetSpawner(System.Collections.Generic.List<SpawnerData> data, Vector3 pos)
    {
        foreach (SpawnerData spawner in data)
        {
            if (Compare.Vector(spawner.position, pos))
            {
                return spawner;
            }
        }
        return null;
    }

    public static void LoadPlayerSpokenMessages(System.Collections.Generic.List<int> data)
    {
        // The saved list object itself is assigned, not a copy.
        PlayerNotification.instance.displayedNotifications = data;
    }

    public static void LoadDisplayedGuiMessages(System.Collections.Generic.List<int> data)
    {
        HelpNotification.instance.displayedMessages = data;
        // The list is replaced first, so HideDisplayedMessages works from the saved ids.
        HelpNotification.instance.HideDisplayedMessages();
    }

    public static void LoadStatsData(StatsData data)
    {
        AchievementsManager.instance.LoadStatsData(data);
    }
}

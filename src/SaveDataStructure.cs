/*
 * Plain serializable classes that make up the save file's JSON. The Serializable attribute lets
 * JsonUtility write instances of these classes as nested fields of the top-level container. Most
 * classes hold flat values. Several identify scene objects by id, child index or world position,
 * which LoadManager uses to find those objects again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SaveInfoData
{
    public string path;
    public string imagePath;
    public string dateTime;
    public bool isLocked;
    public bool autosave;
    /// <summary>
    /// A newly created instance records the running game version; the Normal difficulty and the
    /// default player name are set in the same way.
    /// </summary>
    public string version = SaveData.version;
    public DifficultyLevel difficultyLevel = DifficultyLevel.Normal;
    public string playerName = "Scrapguy";
}

[Serializable]
public class PlayerData
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 cameraPosition;
    public float cameraAngle;
    public int health;
    public int hunger;
    public int oxygen;
    public int technologyPoints;
    public int alchemyPoints;
    public int blacksmithingPoints;
    public int currentSlot;
    public bool hasExtraMarker;
    public bool constantRun;
    public Vector2 extraMarkerPosition = Vector2.zero;
}

[Serializable]
public class StatsData
{
    public int cutTrees;
    public int dugTrees;
    public int collectedMushrooms;
    public int collectedScrap;
    public int collectedElectroscrap;
    public int collectedHerbs;
}

[Serializable]
public class InventoryItemData
{
    /// <summary>
    /// Matched against Item.id when the inventory is rebuilt, while amount, slotID and damaged go
    /// straight into InventoryItem.
    /// </summary>
    public int itemID;
    public int amount;
    public int damaged;
    public int slotID;
}

[Serializable]
public class CurrentTimeData
{
    public float time;
    public int day;
    public bool inside;
    public bool isDark;
    public Vector3 lastOutsidePos;
    /// <summary>
    /// LoadTime does not apply this value; SaveData.Load passes it separately to
    /// DayNightCycle.LoadWaitDays.
    /// </summary>
    public int waitDays;
}

[Serializable]
public class OxygenData
{
    public int currentLevel;
    public BiomeType currentBiome;
}

[Serializable]
public class FilterRequiredData
{
    public int currentAmount;
    public int requiredAmount;
    public int itemID;
}

[Serializable]
public class FilterData
{
    public int id;
    public bool canRapair;
    public bool isActive;
    public List<FilterRequiredData> requiredItems;
}

[Serializable]
public class QuestContainer
{
    /// <summary>
    /// Compared with the quest count first, and only then looked up as a quest id.
    /// </summary>
    public int curretnQuestID;
    public List<QuestData> questsData;
    public List<int> questItems;
}

[Serializable]
public class QuestData
{
    public int questID;
    public bool isDone;
    public List<SubquestData> subquestsData;
}

[Serializable]
public class SubquestData
{
    /// <summary>
    /// LoadQuests pairs subquests by list position, so it does not read this id.
    /// </summary>
    public int subquestID;
    public bool isDone;
}

[Serializable]
public class SwitchInteractionData
{
    public int id;
    public bool canUse;
    public bool isActive;
}

[Serializable]
public class GiveInteractionData
{
    public int id;
    public bool canUse;
    public bool isActive;
}

[Serializable]
public class MapMarkerData
{
    /// <summary>
    /// Holds the marker's sibling index under the map's markers parent.
    /// </summary>
    public int id;
    public bool isActive;
}

[Serializable]
public class TeleportMachineData
{
    public int id;
    public bool isActive;
}

[Serializable]
public class CraftingContainer
{
    public List<int> blueprints;
    /// <summary>
    /// A new container starts with this list and all the lists below it empty.
    /// </summary>
    public List<int> activeBases = new List<int>();
    public List<BuiltItemData> builtItemsData = new List<BuiltItemData>();
    public List<BatteryData> batteriesData = new List<BatteryData>();
    public List<CookingPotData> CookingPotsData = new List<CookingPotData>();
    public List<FarmData> farmsData = new List<FarmData>();
    public List<FurnaceData> furnacesData = new List<FurnaceData>();
}

[Serializable]
public class BuildingBaseData
{
    /// <summary>
    /// Matched to BuildingBase.baseID.
    /// </summary>
    public int id;
    public float timeInsideBase;
    public bool showNotification;
}

[Serializable]
public class BuiltItemData
{
    public Vector3 position;
    public Quaternion rotation;
    public int craftingItemID;
}

[Serializable]
public class BatteryData
{
    /// <summary>
    /// Holds the child index under BuildingMode's builtItemsParent after built items are recreated;
    /// FarmData and FurnaceData use indexID the same way.
    /// </summary>
    public int indexID;
    public int amount;
}

[Serializable]
public class CookingPotData
{
    /// <summary>
    /// Matched by world position through an overlap search, not by index.
    /// </summary>
    public Vector3 pos;
    public List<InventoryItemData> items;
    public bool canTake;
}
[Serializable]
public class FarmData
{
    public int indexID;
    public bool isActive;
    public int seedID;
    public int timeLeft;
    public bool canTake;
    public bool needWater;
}

[Serializable]
public class FurnaceData
{
    public int indexID;
    public bool isWorking;
    public bool canTake;
    public int oreID;
}

[Serializable]
public class ChestData
{
    /// <summary>
    /// Matched by world position through an overlap search, with the tag passed on to
    /// ChestInteraction.Load.
    /// </summary>
    public Vector3 pos;
    public string tagChest;
    public List<InventoryItemData> items;
}

[Serializable]
public class SpawnerData
{
    /// <summary>
    /// Matched against Spawner transform positions with Compare.Vector.
    /// </summary>
    public Vector3 position;
    public bool isEmpty;
    public bool isActive;
    public string enemyName;
    public Vector3 enemyPos;
    public int enemyHealth;
    public string enemyTag;
}

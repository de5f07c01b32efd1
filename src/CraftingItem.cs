using UnityEngine;

/// <summary>
/// Data for one buildable item. The id keys prefab spawning, localization, quest matching and the
/// order of menu slots.
/// </summary>
[CreateAssetMenu(fileName = "New Crafting Item", menuName = "Crafting/CraftingItem")]
public class CraftingItem : ScriptableObject
{
    public int id;
    public string name; //name shown in crafting menu
    public string description;

    [Space(10)]
    public Texture icon;            // icon of selected object
    public GameObject preview;      // preview object
    public GameObject prefab;       // prefab item to be placed

    public int level = 1;           // level restriction
    public int maxHealth = 100;     // health limit of an object
    [Space(10)]
    public RequiredItems[] requiredItems;
    public CraftingCategory category;

    public GridType gridType;       // gridtype of a selected object
    /// <summary>
    /// Ground items skip the floor layer and snap only to the wall layer.
    /// </summary>
    public bool isGround;           // should be set to true if object can be built on the floor, not walls
    public bool rotate45;           // object rotation in gridtype - half
    
    [Space(10)]
    public bool ignoreItem;

    [Space(10)]
    public bool hideItem;           // cannot be built and will not be shown on slider

    /// <summary>
    /// Falls back to the inspector name when no localized text exists.
    /// </summary>
    public string GetName()
    {
        string localizatedName = LanguageManager.GetBuildingItemName(id);

        if(string.IsNullOrEmpty(localizatedName))
        {
            localizatedName = name;
        }

        return localizatedName;
    }

    public string GetDescription()
    {
        string localizatedDescription = LanguageManager.GetBuildingItemDescription(id);

        if (string.IsNullOrEmpty(localizatedDescription))
        {
            localizatedDescription = description;
        }

        return localizatedDescription;
    }
}

[System.Serializable]
public class RequiredItems
{
    public Item item;
    public int amount;
}

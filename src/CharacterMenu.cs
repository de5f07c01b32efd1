/*
 * Drives the character screen. Setting activeMenu shows or hides the inventory panels, character
 * camera and light, and swaps them against the sun's light and the player's idle-menu animation.
 * ShowInfoWindow fills an item details panel and picks one of five sub-panels by the item's exact
 * type. References are taken from other components' singleton instances in Start, so those
 * instances must exist by then, and activeMenu must not be set before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CharacterMenu : MonoBehaviour
{
    public CustomInventory armorInventory;
    public CustomInventory backpackInventory;
    public GameObject mainWindow;
    public GameObject characterUI;
    public Camera playerCamera;
    public Light characterLight;

    [Header("Item info settings")]
    public GameObject infoUI;
    public RawImage icon;
    public TextMeshProUGUI itemName;

    [Space(10)]
    public GameObject foodInfo;
    public TextMeshProUGUI foodText;
    public TextMeshProUGUI healthText;

    [Space(10)]
    public GameObject seedInfo;
    public TextMeshProUGUI timeText;

    [Space(10)]
    public GameObject armorInfo;
    public TextMeshProUGUI defenseText;

    [Space(10)]
    public GameObject weaponInfo;
    public TextMeshProUGUI attackText;
    public TextMeshProUGUI conditionText;

    [Space(10)]
    public GameObject normalInfo;
    public TextMeshProUGUI normalText;


    /// <summary>
    /// Every assignment runs ShowMenu or HideMenu, even when the new value equals the old one.
    /// </summary>
    public bool activeMenu
    {
        get { return _activeMenu; }
        set { _activeMenu = value;
            if (_activeMenu)
            {
                ShowMenu();
            }
            else
            {
                HideMenu();
            }
        }
    }
    bool _activeMenu;
    public static CharacterMenu instance;
    ControllerSettings settings;
    InteractionInfo interaction;
    private Light dayLight;

    private Animator infoAnimator;
    private Animator playerAnimator;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        playerAnimator = PlayerController.instance.GetComponent<Animator>();
        settings = ControllerSettings.instance;
        interaction = InteractionInfo.instance;
        dayLight = DayNightCycle.instance.sun.GetComponent<Light>();
        infoAnimator = infoUI.GetComponent<Animator>();
    }

    void ShowMenu()
    {
        playerAnimator.SetBool("IdleMenu", true);
        armorInventory.active = true;
        backpackInventory.active = true;
        mainWindow.SetActive(true);
        characterUI.SetActive(true);
        playerCamera.enabled = true;
        characterLight.enabled = true;
        dayLight.enabled = false;
    }

    /// <summary>
    /// Besides undoing ShowMenu, closing the menu also turns fight mode off through
    /// FightMode.instance.
    /// </summary>
    void HideMenu()
    {
        playerAnimator.SetBool("IdleMenu", false);
        armorInventory.active = false;
        backpackInventory.active = false;
        mainWindow.SetActive(false);
        characterUI.SetActive(false);
        playerCamera.enabled = false;
        characterLight.enabled = false;
        dayLight.enabled = true;
        FightMode.instance.DisableFightMode();
    }

    //Item info
    void InfoDisable()
    {
        foodInfo.SetActive(false);
        seedInfo.SetActive(false);
        armorInfo.SetActive(false);
        weaponInfo.SetActive(false);
        normalInfo.SetActive(false);
    }

    public void HideInfoWindow()
    {
        infoAnimator.SetBool("Show", false);

    }
    /// <summary>
    /// The Show animator flag is raised and all five sub-panels are hidden first, so only the one
    /// chosen below ends up visible.
    /// </summary>
    public void ShowInfoWindow(InventoryItem inventoryItem)
    {
        infoAnimator.SetBool("Show", true);
        InfoDisable();


        icon.texture = inventoryItem.item.icon;
        itemName.text = inventoryItem.item.GetName();

        // GetType() == typeof compares exact types, so a subclass of Food, Seed, Armor or Weapon
        // falls through to the description panel; the same exact match lets each Set method cast
        // without a check.
        if (inventoryItem.item.GetType() == typeof(Food))
        {
            SetFoodInfo(inventoryItem);
        }
        else if (inventoryItem.item.GetType() == typeof(Seed))
        {
            SetSeedInfo(inventoryItem);
        }
        else if (inventoryItem.item.GetType() == typeof(Armor))
        {
            SetArmorInfo(inventoryItem);
        }
        else if (inventoryItem.item.GetType() == typeof(Weapon))
        {
            SetWeaponInfo(inventoryItem);
        }
        else
        {
            SetDefaultInfo(inventoryItem);
        }

        infoUI.SetActive(true);        
    }

    void SetFoodInfo(InventoryItem item)
    {
        Food food = (Food)item.item;
        // Food and health gains get a leading plus sign, e.g. 5 becomes "+5".
        foodText.text = "+" + food.foodPoints.ToString();
        healthText.text = "+" + food.healthPoints.ToString();

        foodInfo.SetActive(true);
    }

    void SetSeedInfo(InventoryItem item)
    {
        Seed seed = (Seed)item.item;
        timeText.text = seed.growingTime.ToString() + " sec";

        seedInfo.SetActive(true);
    }

    void SetArmorInfo(InventoryItem item)
    {
        Armor armor = (Armor)item.item;
        defenseText.text = armor.defense.ToString();

        armorInfo.SetActive(true);
    }

    void SetWeaponInfo(InventoryItem item)
    {
        Weapon weapon = (Weapon)item.item;
        // Both labels come from LanguageManager.GetLangText; the condition line shows the item's
        // damaged value over 100, e.g. 80 reads "80 / 100" after the label.
        attackText.text = LanguageManager.GetLangText("Attack:", 73, LangType.Menu) + " "+weapon.damage.ToString();
        conditionText.text = LanguageManager.GetLangText("Condition:", 74, LangType.Menu) + " " + item.damaged.ToString() + " / 100";
        weaponInfo.SetActive(true);
    }

    void SetDefaultInfo(InventoryItem item)
    {
        normalText.text = item.item.GetDescription();
        normalInfo.SetActive(true);
    }

    /// <summary>
    /// Adds Time.deltaTime once per frame, waiting for the end of each frame, until time seconds
    /// have passed, then finishes.
    /// </summary>
    IEnumerator HideInfoCoroutine(float time)
    {
        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    
}

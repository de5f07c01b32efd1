/*
 * Opens and closes the crafting interface on the BuildingMode input. Opening is allowed only while
 * the player stands inside an active base, and the interface closes as soon as they walk out.
 * Opening records the base that was found, and closing hides its grid and resets the category and
 * the slider. Slots for a category are rebuilt from the loaded CraftingItem assets and shown seven
 * at a time. MoveRight and MoveLeft page through them by toggling which slot children are active.
 */
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;

public class CraftingMenu : MonoBehaviour
{
    [Header("Crafting Items")]
    public CraftingItem[] craftingItems;

    [Header("Crafting GUI reference")]
    public GameObject craftingGUI;
    public GameObject info;
    public GameObject infoLocked;

    [Space(10)]
    public GameObject slotPrefab;
    public Transform slotsParent;
    public Animator craftingAnimator;
    public Animator bottomBarAnimator;

    [Header("Info Window GUI")]
    public TextMeshProUGUI name;
    public TextMeshProUGUI description;
    public Transform requiredSlotsParent;

    [Header("Grid")]
    public GameObject craftingGrid;

    [Header("Sounds")]
    public AudioClip cancelSound;

    [Space(10)]
    public AudioClip sliderCancelSound;
    public AudioClip sliderPassSound;

    //reference to player input
    private Player player { get { return ReInput.players.GetPlayer(0); } }

    [HideInInspector]
    public CraftingCategory currentCategory = CraftingCategory.None;
    private CraftingMode craftingMode;
    /// <summary>
    /// Mirrors craftingMode.active. CraftingGUI toggles it, and DisableCrafting and CanStillCraft
    /// clear it.
    /// </summary>
    private bool crafting;

    /// <summary>
    /// Only a successful IsCraftingAvailable assigns this. EnableCrafting, DisableCrafting and
    /// CanStillCraft all dereference it.
    /// </summary>
    [HideInInspector]
    public BuildingBase currentBase;
    private AudioSource audioSource;

    public static CraftingMenu instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        craftingMode = CraftingMode.instance;

        // Overwrites whatever is set in the inspector with every CraftingItem under
        // Resources/CraftingItems, in the order of their ids.
        craftingItems = Resources.LoadAll("CraftingItems", typeof(CraftingItem)).Cast<CraftingItem>().OrderBy(x => x.id).ToArray();
    }

    private void Update()
    {
        if (player.GetButtonDown("BuildingMode"))
        {
            CraftingGUI();
        }

        // While the menu is open, the player's distance from the base is checked every frame.
        if (crafting)
        {
            CanStillCraft();
        }
    }

    private void CraftingGUI()
    {
        if (!ActiveManager.instance.CanUseCrafting())
        {
            return;
        }

        // The check runs on every press, including presses that would close the menu. A failure
        // returns before crafting flips, and a success refreshes currentBase.
        bool allowed = IsCraftingAvailable();
        if (!allowed)
        {
            return;
        }

        crafting = !crafting;
        craftingMode.active = crafting;

        if (!crafting)
        {
            DisableCrafting();
            return;
        }

        EnableCrafting();
    }

    public void EnableCrafting()
    {
        craftingGUI.SetActive(true);

        // With the console's hideBuildingGrid option set, both grids stay hidden.
        if (!ConsoleManager.instance.hideBuildingGrid)
        {
            currentBase.grid.SetActive(true);
            craftingGrid.SetActive(true);
        }
    }

    public void DisableCrafting()
    {
        // Both flags are cleared here as well, so calling this directly leaves the same state as
        // toggling the menu off.
        crafting = false;
        craftingMode.active = false;

        currentBase.grid.SetActive(false);
        craftingGrid.SetActive(false);

        craftingGUI.SetActive(false);

        info.SetActive(false);
        infoLocked.SetActive(false);

        currentCategory = CraftingCategory.None;
        // Closing the slider here means the next category click takes the opening branch in
        // CraftingCategorySelect.
        craftingAnimator.SetBool("Show", false);
    }

    /// <summary>
    /// The index advances only for generated slots, so blueprints that are not unlocked leave no
    /// gap in the first page.
    /// </summary>
    public void GenerateSlots(CraftingCategory category)
    {
        // Old slots are cleared first, so repeated calls do not pile up.
        AllObjects.DestroyInsideParent(slotsParent);
        int newIndex = 1;
        foreach (CraftingItem item in craftingItems)
        {
            if(item.category != category || item.hideItem) continue;

            if (category == CraftingCategory.Blueprint)
            {
                // Blueprint items appear only once BlueprintManager reports them as available.
                if (BlueprintManager.instance.CheckBlueprint(item))
                {
                    GenerateSlot(item, newIndex);
                }
                else continue;
            }
            else
            {
                GenerateSlot(item, newIndex);
            }

            newIndex += 1;
        }
    }

    private void GenerateSlot(CraftingItem item, int index)
    {
        GameObject slot = Instantiate(slotPrefab, slotsParent);
        CraftingSlot craftingSlot = slot.GetComponent<CraftingSlot>();
        craftingSlot.icon.texture = item.icon;
        craftingSlot.craftingItem = item;

        // Indexes start at 1, so slots 1 to 7 are visible. For example, ten matching items get
        // indexes 1 to 10, and slots 8 to 10 start hidden until MoveRight.
        if (index > 7) // 8 and more
        {
            slot.SetActive(false);
        }
    }

    private bool IsCraftingAvailable()
    {
        BuildingBase currentBase = FindPlayerBase();
        if(currentBase == null)
        {
            AddNotification("You can't build here!", 13);
            return false;
        }

        if(!currentBase.isActive)
        {
            AddNotification("Inactive Camp!", 12);
            return false;
        }

        this.currentBase = currentBase;
        return true;
    }

    private BuildingBase FindPlayerBase() 
    {
        // The first base whose distance is strictly less than its radius wins, in the order
        // FindObjectsOfType returns them.
        BuildingBase[] bases = FindObjectsOfType<BuildingBase>();
        Vector3 playerPos = PlayerController.instance.transform.position;
        
        foreach (BuildingBase building in bases)
        {
            if (Vector3.Distance(playerPos, building.transform.position) < building.radius)
            {
                return building;
            }
        }

        return null;
    }

    private void CanStillCraft()
    {
        Vector3 playerPos = PlayerController.instance.transform.position;

        // Being strictly farther than the radius closes the menu.
        if(Vector3.Distance(playerPos, currentBase.transform.position) > currentBase.radius)
        {
            AddNotification("You left the camp!", 11);
            crafting = false;
            craftingMode.active = false;
            DisableCrafting();
        }
    }

    private void AddNotification(string text, int id)
    {
        Message message = new Message();
        message.text = LanguageManager.GetNotification(text, id);
        message.icon = Notification.instance.Hammer;
        Notification.instance.messages.Add(message);

        audioSource.PlayOneShot(cancelSound, 0.7f);
    }

    public void MoveRight()
    {
        //if there is nothing to move
        int lastId = slotsParent.childCount - 1;
        // Example: with 10 slots and 0 to 6 active, lastId is 9 and currentId is 6, so slots 7 to
        // 9 are shown. If the last slot is already active, the cancel sound plays instead.
        int currentId = GetLastActiveId();
        if (lastId <= currentId)
        {
            audioSource.PlayOneShot(sliderCancelSound, 0.7f);
            return;
        }

        foreach (Transform child in slotsParent)
        {
            child.gameObject.SetActive(false);
        }

        int active = 0;
        for (int i = currentId + 1; i <= lastId; i++)
        {
            // At most seven slots are shown per page.
            if (active == 7) break;
            
            slotsParent.GetChild(i).gameObject.SetActive(true);
            active += 1;
        }

        audioSource.PlayOneShot(sliderPassSound);
    }

    public void MoveLeft()
    {
        int count = slotsParent.childCount;
        int current = GetFirstActiveId();

        // Index 0 being the first active slot means there is no earlier page, so only the cancel
        // sound plays.
        if (current == 0)
        {
            audioSource.PlayOneShot(sliderCancelSound, 0.7f);
            return;
        }

        foreach (Transform child in slotsParent)
        {
            child.gameObject.SetActive(false);
        }

        int active = 0;
        // Walks backward from the slot before the first active one. For example, with 7 to 9
        // active, slots 6 down to 0 are shown.
        for (int i = current - 1; i >= 0; i--)
        {
            if (active == 7) break;

            slotsParent.GetChild(i).gameObject.SetActive(true);
            active += 1;
        }

        audioSource.PlayOneShot(sliderPassSound);
    }

    private int GetFirstActiveId()
    {
        foreach (Transform child in slotsParent)
        {
            if (child.gameObject.activeSelf)
            {
                return child.GetSiblingIndex();
            }
        }

        // Returns 0 when no child is active, which MoveLeft treats as having nothing to move.
        return 0;
    }

    private int GetLastActiveId()
    {
        int count = slotsParent.childCount - 1;
        for (int i = count; i >= 0; i--)
        {
            if (slotsParent.GetChild(i).gameObject.activeSelf)
            {
                return i;
            }
        }

        // Returns 0 when nothing is active. With no slots at all, lastId is -1, so MoveRight takes
        // its cancel branch.
        return 0;
    }
}

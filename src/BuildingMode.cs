/*
 * Drives placement of the chosen crafting item while CraftingMode's buildingMode flag is set.
 * StartBuilding spawns a preview and parents it to the pointer. Each frame, Update then snaps the
 * pointer to a grid cell under the mouse, turns the preview on scroll, places a pooled copy on
 * Interact and redraws connection lines when the pointer has moved. The canBuild flag is set by
 * StartBuilding and by BuildingTrigger every frame, and it recolors the pointer, the preview and
 * the building gun together.
 */
using UnityEngine;
using UnityEngine.Audio;

public class BuildingMode : MonoBehaviour
{
    [Header("Building Pointer")]
    public GameObject pointer;
    public Material greenPointer;
    public Material redPointer;
    public Transform builtItemsParent;

    [Header("Preview colors")]
    public Material previewMaterial;
    public Color greenCol = Color.white;
    public Color emissionGreenCol = Color.white;

    [Space(10)]
    public Color redCol = Color.white;
    public Color emissionRedCol = Color.white;

    [Space(10)]
    public AudioClip buildSound;

    /// <summary>
    /// StartBuilding assigns currentItem and currentPreview in the same call that sets
    /// buildingMode, and the per-frame steps in Update read both of them.
    /// </summary>
    private CraftingItem currentItem;
    private GameObject currentPreview;
    private CraftingMode craftingMode;

    [HideInInspector]
    public bool canBuild
    {
        get
        {
            return _canBuild;
        }
        // Every assignment pushes the state to the pointer material, the shared preview material
        // and the building gun, even when the value has not changed.
        set
        {
            _canBuild = value;
            SetPointerColor(_canBuild);
            SetPreviewColor(_canBuild);
            BuildingGun.instance.SetBuildingGunColor(_canBuild);
        }
    }

    private bool _canBuild;
    private Vector3 currentPointerPosition;

    public static BuildingMode instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        pointer.SetActive(false);
        craftingMode = CraftingMode.instance;
    }

    void Update()
    {
        if (!craftingMode.buildingMode)
        {
            return;
        }

        // The order matters here. FindPlace moves the pointer, and the parented preview with it,
        // before Build reads the preview's position. CheckPointer then compares against the
        // position that was just set.
        FindPlace();
        RotateObject();
        Build();
        CheckPointer();
    }

    public void RefreshBuiltItems()
    {
        foreach (Transform item in builtItemsParent)
        {
            if (item.GetComponent<BuiltItem>() != null)
            {
                item.GetComponent<BuiltItem>().Refresh();
            }
        }
    }

    public void StartBuilding(CraftingItem item)
    {
        currentItem = item;
        currentPreview = CraftingPooler.instance.SpawnPreview(item.id, pointer.transform.position);
        // The preview is a child of the pointer, so it follows the snapped position. RotateObject
        // turns only the preview, so the pointer itself stays unrotated.
        currentPreview.transform.SetParent(pointer.transform);

        craftingMode.buildingMode = true;
        pointer.SetActive(true);
        // This resets the pointer, the preview and the gun to the buildable colors for the new
        // item.
        canBuild = true;
    }

    private void FindPlace()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Layer 13 is tried first unless the item has isGround set. If that is skipped or the ray
        // misses, layer 8 is used. While the game is paused, neither branch moves the pointer.
        LayerMask mask = 1 << 13;
        LayerMask maskWalls = 1 << 8;

        if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, mask) && !PauseMenu.instance.pause && !currentItem.isGround)
        {
            Vector3 floorCursorPos = hit.point;
            pointer.transform.position = CalculatePosition(floorCursorPos, currentItem.gridType);
        }
        else if (Physics.Raycast(ray, out RaycastHit hit2, Mathf.Infinity, maskWalls) && !PauseMenu.instance.pause)
        {
            Vector3 wallCursorPos = hit2.point;
            pointer.transform.position = CalculatePosition(wallCursorPos, currentItem.gridType);
        }
    }

    private void Build()
    {
        // With unlimitedCrafting on, the item cost is skipped entirely.
        if (Input.GetButtonDown("Interact") && _canBuild && !PauseMenu.instance.pause)
        {
            if (!ConsoleManager.instance.unlimitedCrafting)
            {
                // If the cost cannot be paid, building mode ends and nothing is placed.
                if (!TakeRequiredItems())
                {
                    craftingMode.buildingMode = false;
                    return;
                }
            }

            //instantiate an item
            Transform pointPosition = currentPreview.transform;

            // The placed object copies the preview's world position and rotation, so turns made
            // with the scroll wheel carry over.
            GameObject newItem = CraftingPooler.instance.SpawnItem(currentItem.id, pointPosition.position, pointPosition.rotation);
            // Parenting under builtItemsParent is what lets RefreshBuiltItems reach the object
            // later.
            newItem.transform.parent = builtItemsParent;
            // Assigning craftingItem also sets the object's health to the item's maxHealth through
            // BuiltItem's setter.
            newItem.GetComponent<BuiltItem>().craftingItem = currentItem;

            //spawn dust effect
            Vector3 dustPos = pointPosition.position;
            dustPos.y += 1.2f;
            ObjectPooler.instance.Spawn("CircleDustEffect", dustPos);

            //play sound
            PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(buildSound, 0.75f);

            CheckCraftingQuest();

            //if we ran out of resources - stop building
            if (!CheckInventory.CheckIsAvailable(currentItem) && !ConsoleManager.instance.unlimitedCrafting)
            {
                // Otherwise the mode stays on, so further copies can be placed as long as the next
                // one is still affordable.
                craftingMode.buildingMode = false;
                return;
            }
        }
    }
    
    private void RotateObject()
    {
        // Scrolling up turns the preview by -rotateDegree about its Y axis, and scrolling down by
        // +rotateDegree. For example, with rotate45 set, two frames of downward scroll give 90
        // degrees.
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            //change rotation by 45 or 90 degrees
            int rotateDegree = currentItem.rotate45 ? 45 : 90;

            //rotate objects
            if (Input.GetAxis("Mouse ScrollWheel") > 0f)
            {
                currentPreview.transform.Rotate(0, -rotateDegree, 0);
            }

            if (Input.GetAxis("Mouse ScrollWheel") < 0f)
            {
                currentPreview.transform.Rotate(0, rotateDegree, 0);
            }

            // The connections are redrawn here because turning the preview leaves the pointer's
            // position unchanged, so CheckPointer would not notice the change.
            ConnectionPreview.instance.DrawConnections(currentItem, currentPreview);
        }
    }

    public void EndBuilding()
    {
        pointer.SetActive(false);

        // currentPreview is null until StartBuilding has run at least once.
        if (currentPreview != null)
        {
            currentPreview.SetActive(false);
        }

        ConnectionPreview.instance.EndPreview();
        BuildingGun.instance.show = false;
    }

    public void SetPointerColor(bool option)
    {
        pointer.GetComponent<Renderer>().sharedMaterial = option ? greenPointer : redPointer;
    }

    public void SetPreviewColor(bool option)
    {
        Color col = option ? greenCol : redCol;
        Color emissionCol = option ? emissionGreenCol : emissionRedCol;

        // This edits the material asset itself, so every renderer that shares previewMaterial
        // changes color at once.
        previewMaterial.SetColor("_Color", col);
        previewMaterial.SetColor("_EmissionColor", emissionCol);
    }

    /// <summary>
    /// Snaps x and z to a 1-unit or 0.5-unit grid and takes the height from a downward ray at the
    /// snapped point. Any other grid type returns the cursor position unchanged, height included.
    /// </summary>
    private Vector3 CalculatePosition(Vector3 cursorPos, GridType gridType)
    {
        Vector3 pos = cursorPos;

        if (gridType == GridType.one)
        {
            //set a rounded position to the grid
            int xPos = Mathf.RoundToInt(cursorPos.x / 1);
            int zPos = Mathf.RoundToInt(cursorPos.z / 1);

            // Example: a cursor at x 2.6, z -1.4 rounds to 3 and -1, giving a position of (3, ray
            // height, -1).
            pos = new Vector3(xPos * 1, PointerRaycasting(xPos, zPos), zPos * 1);
        }
        else if (gridType == GridType.half)
        {
            //set a rounded position to the grid
            int xPos = Mathf.RoundToInt(cursorPos.x / 0.5f);
            // Example: 2.6 / 0.5 = 5.2 rounds to 5, giving 2.5. -1.4 / 0.5 = -2.8 rounds to -3,
            // giving -1.5. RoundToInt sends an exact .5 to the even number, so 0.25 maps to 0.
            int zPos = Mathf.RoundToInt(cursorPos.z / 0.5f);
            float newXPos = xPos * 0.5f;
            float newZPos = zPos * 0.5f;

            pos = new Vector3(newXPos, PointerRaycasting(newXPos, newZPos), newZPos);
        }

        return pos;
    }

    /// <summary>
    /// The ray starts at y = 100, so surfaces above that height are not found. Layer 13 is tested
    /// under the same conditions as in FindPlace. Layer 8 is tested even while the game is paused.
    /// The result is 0 when neither layer is hit.
    /// </summary>
    private float PointerRaycasting(float x, float z)
    {
        //raycast down on the floor/wall to find the exact position for the grid
        Vector3 origin = new Vector3(x, 100f, z);
        Vector3 direction = Vector3.down;

        LayerMask mask = 1 << 13;
        LayerMask maskWalls = 1 << 8;

        if (Physics.Raycast(origin, direction, out RaycastHit hit, Mathf.Infinity, mask) && !PauseMenu.instance.pause && !currentItem.isGround)
        {
            return hit.point.y;
        }

        if (Physics.Raycast(origin, direction, out RaycastHit hit2, Mathf.Infinity, maskWalls))
        {
            return hit2.point.y;
        }

        return 0f;
    }

    private bool TakeRequiredItems()
    {
        // Availability is checked before anything is removed, so a shortfall leaves the inventory
        // untouched.
        if (!CheckInventory.CheckIsAvailable(currentItem))
        {
            return false;
        }

        foreach (RequiredItems req in currentItem.requiredItems)
        {
            CheckInventory.TakeItemFromInventory(req.item, req.amount);
        }

        //if there is something to take, update inventory slots
        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }

        return true;
    }

    private void CheckCraftingQuest()
    {
        //if currently craft quest
        Subquest current = QuestCheck.GetCurrentSubquest();
        if (current == null) return;
        // Only an object whose runtime type is exactly SubquestCraft passes this test; a derived
        // type does not.
        if (current.GetType() != typeof(SubquestCraft)) return;

        SubquestCraft craftQuest = (SubquestCraft)current;

        //if matches
        if (currentItem.id == craftQuest.item.id)
        {
            QuestCheck.SetSubquestDone();
        }
    }

    private void CheckPointer()
    {
        if (!ComparePointerPosition(pointer.transform.position))
        {
            return;
        }

        ConnectionPreview.instance.DrawConnections(currentItem, currentPreview);
    }

    /// <summary>
    /// Returns true only on the first frame the pointer reaches a new position, and stores that
    /// position so later frames at the same spot return false. The stored value starts at
    /// Vector3.zero.
    /// </summary>
    private bool ComparePointerPosition(Vector3 position)
    {
        if (!Compare.Vector(currentPointerPosition, position))
        {
            currentPointerPosition = position;
            return true;
        }

        return false;
    }
}

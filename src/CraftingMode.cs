using UnityEngine;

/// <summary>
/// Crafting state: the building menu is open (active), a piece is being placed (buildingMode) or
/// built pieces are removed by clicking them (destroyMode).
/// </summary>
public class CraftingMode : MonoBehaviour
{
    private bool _active;
    private bool _buildingMode;
    private bool _destroyMode;

    /// <summary>
    /// Closing the menu ends placing and destroying.
    /// </summary>
    public bool active
    {
        get { return _active; }
        set
        {
            _active = value;
            if (_active) return;
            if (_buildingMode) buildingMode = false;
            destroyMode = false;
        }
    }

    /// <summary>
    /// Placing shows the building gun; ending it hides the pointer, preview and gun.
    /// </summary>
    public bool buildingMode
    {
        get { return _buildingMode; }
        set
        {
            _buildingMode = value;
            if (_buildingMode)
            {
                destroyMode = false;
                BuildingGun.instance.show = true;
            }
            else
            {
                BuildingMode.instance.EndBuilding();
            }
        }
    }

    /// <summary>
    /// Destroying ends placing.
    /// </summary>
    public bool destroyMode
    {
        get { return _destroyMode; }
        set
        {
            _destroyMode = value;
            if (_destroyMode && _buildingMode) buildingMode = false;
        }
    }

    public static CraftingMode instance;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (!destroyMode || PauseMenu.instance.pause || InteractionInfo.instance.overUI || !Input.GetButtonDown("Interact"))
            return;

        // Built items sit on layer 12.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, 1 << 12) && hit.transform.GetComponent<BuiltItem>() != null)
        {
            hit.transform.GetComponent<BuiltItem>().DestroyBuilding();
        }
    }
}

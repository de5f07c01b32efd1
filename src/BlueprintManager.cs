/*
 * Holds the CraftingItem blueprints assigned to the component, and CheckBlueprint reports whether
 * an item is in that list using the list's own equality lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlueprintManager : MonoBehaviour
{
    public List<CraftingItem> blueprints = new List<CraftingItem>();

    public static BlueprintManager instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public bool CheckBlueprint(CraftingItem item)
    {
        if (blueprints.Contains(item))
            return true;
        return false;
    }

    public void Load()
    {
        
    }
}

/*
 * Pools crafting objects loaded from Resources/CraftingItems and keys them by each item's id.
 * Start fills one queue of size inactive copies per item and creates one inactive preview per
 * item, all parented to this object. SpawnItem takes a pooled copy out of its queue, and creates a
 * new one from the item's prefab when the queue is empty. SpawnPreview moves and shows the single
 * preview for that id. Both dictionaries are created in Start, so neither spawn method may be
 * called before Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CraftingPooler : MonoBehaviour
{
    CraftingItem[] craftingItems;
    public int size;

    public Dictionary<int, Queue<GameObject>> itemDictionary;
    public Dictionary<int, GameObject> previewDictionary;
    public static CraftingPooler instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        craftingItems = Resources.LoadAll("CraftingItems", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();
        AddCraftingItems();
        AddPreviewItems();
    }

    void AddCraftingItems()
    {
        itemDictionary = new Dictionary<int, Queue<GameObject>>();
        foreach (CraftingItem item in craftingItems)
        {
            Queue<GameObject> itemPool = new Queue<GameObject>();
            for (int i = 0; i < size; i++)
            {
                GameObject obj = Instantiate(item.prefab);
                obj.SetActive(false);
                itemPool.Enqueue(obj);
                obj.transform.SetParent(transform);
            }
            // Add throws if two crafting items share an id.
            itemDictionary.Add(item.id, itemPool);
        }
    }

    void AddPreviewItems()
    {
        previewDictionary = new Dictionary<int, GameObject>();
        foreach (CraftingItem item in craftingItems)
        {
            GameObject obj = Instantiate(item.preview);
            obj.SetActive(false);
            obj.transform.SetParent(transform);
            // Each id has just one preview, so repeated SpawnPreview calls return the same object.
            previewDictionary.Add(item.id, obj);
        }
    }

    public GameObject SpawnPreview(int id, Vector3 position)
    {
        if (!previewDictionary.ContainsKey(id))
        {
            Debug.Log("Wrong pool id!");
            return null;
        }
        GameObject obj = previewDictionary[id];
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }

    public GameObject SpawnItem(int id, Vector3 position, Quaternion rotation)
    {
        if (!itemDictionary.ContainsKey(id))
        {
            Debug.Log("Wrong pool id!");
            return null;
        }

        // Dequeued objects are not put back here, so the queue only shrinks; once it is empty,
        // every call instantiates a fresh copy.
        GameObject objToSpawn = null;
        if (itemDictionary[id].Count == 0)
        {
            objToSpawn = Instantiate(FindPrefabWithID(id));
            objToSpawn.SetActive(false);
            objToSpawn.transform.SetParent(transform);
        }
        else
        {
            objToSpawn = itemDictionary[id].Dequeue();
        }

        objToSpawn.transform.position = position;
        objToSpawn.transform.rotation = rotation;
        objToSpawn.SetActive(true);
        return objToSpawn;
    }

    /// <summary>
    /// Linear search over the loaded items; returns null when no item has the id.
    /// </summary>
    public GameObject FindPrefabWithID(int id)
    {
        foreach (var item in craftingItems)
        {
            if (item.id == id)
            {
                return item.prefab;
            }
        }
        return null;
    }
}

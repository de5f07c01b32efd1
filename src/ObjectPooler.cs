/*
 * Pools prefab copies by string tag, built in Start from the pools list set in the Inspector.
 * Spawn recycles: it takes the front object, moves and activates it, then puts it back at the end.
 * Once size spawns are out, the oldest visible one is reused in place. SpawnPermanent instead
 * removes the object from the queue, creating a new one when the queue is empty, so that object is
 * never recycled. Spawn calls need Start to have run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }
    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;
    public static ObjectPooler instance;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        foreach (Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);
                objectPool.Enqueue(obj);
                obj.transform.SetParent(transform);
            }
            // Duplicate tags make Add throw.
            poolDictionary.Add(pool.tag, objectPool);
        }
    }

    public GameObject Spawn(string tag, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.Log("Wrong pool tag!");
            return null;
        }
        // Dequeue throws on an empty queue, which happens for a pool of size 0 or one drained by
        // SpawnPermanent.
        GameObject objToSpawn = poolDictionary[tag].Dequeue();
        objToSpawn.transform.position = position;
        objToSpawn.transform.rotation = rotation;
        objToSpawn.SetActive(true);

        poolDictionary[tag].Enqueue(objToSpawn);
        return objToSpawn;
    }

    /// <summary>
    /// Same as the other overload, but keeps the object's current rotation.
    /// </summary>
    public GameObject Spawn(string tag, Vector3 position)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.Log("Wrong pool tag!");
            return null;
        }
        GameObject objToSpawn = poolDictionary[tag].Dequeue();
        objToSpawn.transform.position = position;
        objToSpawn.SetActive(true);

        poolDictionary[tag].Enqueue(objToSpawn);
        return objToSpawn;
    }

    public GameObject SpawnPermanent(string tag, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.Log("Wrong pool tag!");
            return null;
        }

        GameObject objToSpawn = null;
        if (poolDictionary[tag].Count == 0)
        {
            // The new copy is created active and stays outside the queue.
            objToSpawn = Instantiate(FindPrefabWithTag(tag));
            objToSpawn.transform.SetParent(transform);
        }
        else
        {
            objToSpawn = poolDictionary[tag].Dequeue();
        }

        objToSpawn.transform.position = position;
        objToSpawn.transform.rotation = rotation;
        objToSpawn.SetActive(true);
        return objToSpawn;
    }

    /// <summary>
    /// Returns the prefab of the first pool with the tag, or null.
    /// </summary>
    public GameObject FindPrefabWithTag(string tag)
    {
        foreach (var pool in pools)
        {
            if (pool.tag == tag)
            {
                return pool.prefab;
            }
        }
        return null;
    }
}

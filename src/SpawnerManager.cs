/*
 * Acts as the broadcast point for spawners. Each Spawner subscribes to the two callbacks, and
 * RefreshSpawners or UnactiveSpawners calls every subscriber at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnerManager : MonoBehaviour
{
    public delegate void OnSpawnerRefresh();
    public delegate void OnSpawnerUnactive();

    public OnSpawnerRefresh onSpawnerRefreshCallback;
    public OnSpawnerRefresh onSpawnerUnactiveCallback;

    public static SpawnerManager instance;
    private void Awake() {
        instance = this;
    }

    public List<GameObject> chasingEnemies = new List<GameObject>();

    // Start is called before the first frame update
    private void Start()
    {

    }


    public void RefreshSpawners() {
        // Null means no spawner has subscribed, and invoking it would throw.
        if (onSpawnerRefreshCallback != null)
            onSpawnerRefreshCallback.Invoke();
    }


    public void UnactiveSpawners() {
        // The same null check applies to the unactive callback.
        if (onSpawnerUnactiveCallback != null)
            onSpawnerUnactiveCallback.Invoke();
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game load list of the pause menu: one load slot per save, with a screenshot preview.
/// </summary>
public class LoadMenu : MonoBehaviour
{
    public Transform slotParent;
    public GameObject slotPrefab;
    public RawImage imagePreview;

    public static LoadMenu instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rebuilds the list from the saves on disk, old slots first destroyed.
    /// </summary>
    public void GenerateLoadMenu()
    {
        List<DataContainer> saveList = SaveManager.GetSaveList();
        AllObjects.DestroyInsideParent(slotParent);
        for (int i = 0; i < saveList.Count; i++)
        {
            GameObject go = Instantiate(slotPrefab, slotParent);
            SaveSlot slot = go.GetComponent<SaveSlot>();
            slot.type = SaveSlotType.Load;
            slot.SetDescription(i + 1, saveList[i]);
            slot.path = saveList[i].saveInfo.path;
            slot.imagePath = saveList[i].saveInfo.imagePath;
        }
    }
}

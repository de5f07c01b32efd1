/*
 * Rebuilds the list of save slots under slotParent from SaveManager's save list, numbering them
 * from 1 and giving each slot its save and screenshot paths.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveMenu : MonoBehaviour
{
    public Transform slotParent;
    public GameObject slotPrefab;
    public static SaveMenu instance;

    private void Awake()
    {
        instance = this;
    }

    public void GenerateSaveMenu()
    {
        List<DataContainer> saveList = SaveManager.GetSaveList();
        // Old slots are destroyed first so a rebuild does not duplicate entries.
        AllObjects.DestroyInsideParent(slotParent);
        for (int i = 0; i < saveList.Count; i++)
        {
            GameObject go = Instantiate(slotPrefab, slotParent);
            SaveSlot slot = go.GetComponent<SaveSlot>();
            slot.SetDescription(i + 1, saveList[i]);
            slot.path = saveList[i].saveInfo.path;
            slot.imagePath = saveList[i].saveInfo.imagePath;
        }
    }
}

/*
 * One entry in the load or save list, filled by SetDescription and given its file paths by the
 * menu that builds it. Clicking a Load slot loads that save and resumes the game, while clicking a
 * Save slot overwrites it. DeleteSave removes both files when present and rebuilds the matching
 * menu. Hovering highlights the border and, for non-autosave Load slots, shows the cached
 * screenshot in the pause menu preview.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SaveSlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public SaveSlotType type;
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;
    public TextMeshProUGUI description;
    public string path;
    public string imagePath;
    [Space(10)]
    Image border;
    Texture2D texture;
    bool autosave;

    private void Start()
    {
        border = GetComponent<Image>();
    }

    public void SetDescription(int index, DataContainer dataContainer)
    {
        // Kept for hovering, where autosaves get no preview.
        autosave = dataContainer.saveInfo.autosave;

        string time = dataContainer.saveInfo.dateTime;
        string playerName = GetPlayerName(dataContainer);
        string prefix;
        // Either prefix already ends in a space, so the text reads as "Autosave " or the name and
        // a space, followed by the time string; an empty player name becomes "Player ".
        if (dataContainer.saveInfo.autosave)
        {
            prefix = "Autosave ";
        }
        else
        {
            prefix = playerName;
        }
        description.text = prefix + time;
    }

    string GetPlayerName(DataContainer dataContainer)
    {
        if (string.IsNullOrEmpty(dataContainer.saveInfo.playerName))
        {
            return "Player ";
        }
        else
        {
            return dataContainer.saveInfo.playerName + " ";
        }
    }

    public void DeleteSave()
    {
        if (!string.IsNullOrEmpty(path) && File.Exists(path))
        {
            File.Delete(path);
        }
        if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath))
        {
            File.Delete(imagePath);
        }
        // Refreshes whichever list this slot belongs to so the deleted save disappears.
        if (type == SaveSlotType.Load)
        {
            LoadMenu.instance.GenerateLoadMenu();
        }
        else
        {
            SaveMenu.instance.GenerateSaveMenu();
        }
        // Hides any preview shown by hovering, since the save it showed is gone.
        PauseMenu.instance.savePreviewAnimator.SetBool("Show", false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (type == SaveSlotType.Load)
        {
            SaveSystem.instance.LoadSave(path);
            PauseMenu.instance.Resume();
        }
        else if (type == SaveSlotType.Save)
        {
            SaveSystem.instance.OverwriteSave(path);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        border.color = selectedColor;
        // Save slots only highlight; previews are shown only for Load slots.
        if (type == SaveSlotType.Save)
        {
            return;
        }
        // A null result is not cached, so the load is tried again on the next hover.
        if(texture == null)
        {
            texture = SaveManager.LoadPNG(imagePath);
        }
        if (texture != null && !autosave)
        {
            // Multiplying by 1f forces float division; a 1920 by 1080 image gives about 1.78.
            float aspectRatio = 1f * texture.width / texture.height;
            if (PauseMenu.instance.aspectRatioFitter != null)
            {
                PauseMenu.instance.aspectRatioFitter.aspectRatio = aspectRatio;
            }
            LoadMenu.instance.imagePreview.texture = texture;
            PauseMenu.instance.savePreviewAnimator.SetBool("Show", true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        border.color = normalColor;
        PauseMenu.instance.savePreviewAnimator.SetBool("Show", false);
    }

    private void OnDestroy()
    {
        // The cached screenshot goes with the slot when the list is rebuilt.
        if (texture != null)
            Destroy(texture);
    }
}

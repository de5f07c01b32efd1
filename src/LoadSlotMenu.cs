/*
 * One row in the load menu. MenuManager.GenerateLoadMenu creates it, fills its text through
 * SetDescription, then sets path and imagePath. Hovering highlights the border and shows the
 * save's screenshot, which is read once from imagePath and cached. Clicking loads the save at
 * path, and DeleteSave removes both files and rebuilds the list.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoadSlotMenu : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    public TextMeshProUGUI description;

    public string path;
    public string imagePath;

    [Space(10)]
    Image border;

    Texture2D texture;

    /// <summary>
    /// Set in SetDescription. Autosaves show no screenshot preview.
    /// </summary>
    bool autosave;

    void Start()
    {
        border = GetComponent<Image>();
    }

    #region Description

    public void SetDescription(int index, DataContainer dataContainer)
    {
        autosave = dataContainer.saveInfo.autosave;

        string date = dataContainer.saveInfo.dateTime;
        string playerName = GetPlayerName(dataContainer);
        // Autosaves show "Autosave " in place of the name. An unnamed manual save shows "Player ".
        // The trailing space separates either one from the date text.
        string playerNameType = dataContainer.saveInfo.autosave ? "Autosave " : playerName;

        description.text =  playerNameType + date;
    }

    string GetPlayerName(DataContainer dataContainer)
    {
        if (string.IsNullOrEmpty(dataContainer.saveInfo.playerName))
        {
            return "Player ";
        }
        return dataContainer.saveInfo.playerName + " ";
    }

    #endregion

    #region Remove

    public void DeleteSave()
    {
        if (!string.IsNullOrEmpty(path))
        {
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }

        if (!string.IsNullOrEmpty(imagePath))
        {
            if (System.IO.File.Exists(imagePath))
            {
                System.IO.File.Delete(imagePath);
            }
        }

        // Rebuilding the list replaces the rows, so the preview is hidden here as well.
        MenuManager.instance.GenerateLoadMenu();
        MenuManager.instance.savePreviewAnimator.SetBool("Show", false);
    }

    #endregion

    #region Pointers

    public void OnPointerClick(PointerEventData eventData)
    {
        MenuManager.instance.LoadGame(path);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        border.color = selectedColor;

        // The screenshot is read on first hover only. If loading returns null, the next hover
        // tries again.
        if (texture == null)
        {
            texture = SaveManager.LoadPNG(imagePath);
        }

        if (texture != null && !autosave)
        {
            // A 1920×1080 screenshot gives a ratio of about 1.78 for the fitter.
            float ratio = (float) texture.width / (float) texture.height;

            if (MenuManager.instance.aspectRatioFitter != null)
            {
                MenuManager.instance.aspectRatioFitter.aspectRatio = ratio;
            }

            MenuManager.instance.imagePreview.texture = texture;
            MenuManager.instance.savePreviewAnimator.SetBool("Show", true);

        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        border.color = normalColor;
        MenuManager.instance.savePreviewAnimator.SetBool("Show", false);
    }

    private void OnDestroy()
    {
        // The cached screenshot goes with the slot when the list is rebuilt.
        if (texture != null)
            Destroy(texture);
    }

    #endregion 
}

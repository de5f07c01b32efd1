/*
 * Top-bar label for one player-menu tab. Hovering highlights it, and leaving restores the selected
 * or normal colour depending on which tab is open. Clicking opens its tab through PlayerMenu. The
 * open tab is read directly from PlayerMenu's window objects rather than stored here.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

// Desde este script se marcan las opciones del menu del jugador en la parte superior de la interfaz (personaje, recetas, diario y mapa)

public class TopBarMenu : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public enum PlayerMenuType { Character, RecipeBook, Journal, Map }

    [Header("Objects")]
    public TextMeshProUGUI text;


    [Header("Select Effect")]
    public Color normalColor = Color.white;
    public Color highlightColor = Color.white;
    public Color selectedColor = Color.white;

    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioClip clickSound;

    [Space(10)]
    public PlayerMenuType menuType;



    private string optionText;
    private AudioSource audioSource;
    private PlayerMenu playerMenu;


    private void Start()
    {
        audioSource = PlayerController.instance.GetComponent <AudioSource>();
        playerMenu = PlayerMenu.instance;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        text.color = highlightColor;

        if (selectSound != null)
            audioSource.PlayOneShot(selectSound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Compares against the open tab so the current one stays marked after the pointer leaves.
        if(menuType == GetCurrentMenu())
            text.color = selectedColor;
        else
            text.color = normalColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (clickSound != null)
            audioSource.PlayOneShot(clickSound);

        // Clicking the tab that is already open does nothing, because PlayerMenu's Active methods
        // would close the whole menu on a repeat.
        if (menuType != GetCurrentMenu())
            ActiveMenu();
    }

    /// <summary>
    /// Checks the windows in a fixed order. When none of the first three is active, the result is
    /// Map, even if the map window is closed too.
    /// </summary>
    private PlayerMenuType GetCurrentMenu()
    {
        if (playerMenu.characterWindow.activeSelf)
            return PlayerMenuType.Character;
        else if (playerMenu.recipeWindow.activeSelf)
            return PlayerMenuType.RecipeBook;
        else if (playerMenu.journalWindow.activeSelf)
            return PlayerMenuType.Journal;
        else
            return PlayerMenuType.Map;
    }

    private void ActiveMenu()
    {
        if (menuType == PlayerMenuType.Character)
            playerMenu.ActiveCharacterMenu();
        else if (menuType == PlayerMenuType.Journal)
            playerMenu.ActiveJournalMenu();
        else if (menuType == PlayerMenuType.RecipeBook)
            playerMenu.ActiveRecipeMenu();
        else
            playerMenu.ActiveMapMenu();
    }
}

/*
 * Opens, switches and closes the player menu with its character, recipe, journal and map tabs.
 * Input read in Update starts a coroutine that plays a short fade, waits 0.25 s of real time and
 * then toggles the chosen tab. The showing flag blocks further input while this runs. Opening any
 * tab hides the others, disables crafting and freezes player control through ControllerSettings,
 * and ExitMenu undoes this. Choosing the tab that is already open closes the whole menu instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Rewired;

// Player Menu es el manejador del menu del jugador. 
// Desde aqui podemos acceder al resto de menus.

public class PlayerMenu : MonoBehaviour
{
    [Header("Menu")]
    public GameObject mainWindow;
    public GameObject characterWindow;
    public GameObject recipeWindow;
    public GameObject journalWindow;
    public GameObject mapWindow;

    [Header("Top Bar")]
    public TextMeshProUGUI characterText;
    public TextMeshProUGUI recipeText;
    public TextMeshProUGUI journalText;
    public TextMeshProUGUI mapText;

    [Space(10)]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;


    private CharacterMenu characterMenu;
    private RecipeMenu recipeMenu;
    private JournalMenu journalMenu;
    private MapMenu mapMenu;
    private ControllerSettings settings;
    private InteractionInfo interaction;

    /// <summary>
    /// True while a fade coroutine is pending. Update and CloseAll ignore requests meanwhile, so
    /// two transitions cannot overlap.
    /// </summary>
    [HideInInspector]
    public bool showing = false;

    public static PlayerMenu instance;

    /// <summary>
    /// Rewired player 0, looked up on every access.
    /// </summary>
    private Player player
    {
        get
        {
            return ReInput.players.GetPlayer(0);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        characterMenu = GetComponent<CharacterMenu>();
        recipeMenu = GetComponent<RecipeMenu>();
        journalMenu = GetComponent<JournalMenu>();
        mapMenu = GetComponent<MapMenu>();
        settings = ControllerSettings.instance;
        interaction = InteractionInfo.instance;

        UnactiveAll();
    }

    private void Update()
    {
        // Menu input is ignored while interacting, mid-transition, paused, in dialogue, with the
        // GUI hidden or when dead.
        if (interaction.currentInteraction != null || showing || PauseMenu.instance.pause ||
            DialogueManager.instance.isTalking || !FadeManager.instance.playerGUI.activeSelf
             || PlayerStats.instance.isDead)
            return;
        if (player.GetButtonDown("Inventory"))
        {
            StartCoroutine(ShowCharacterMenuCoroutine());
        }
        if (player.GetButtonDown("Journal"))
        {
           StartCoroutine(ShowJournalMenuCoroutine());
        }

        if (player.GetButtonDown("Help"))
        {
            StartCoroutine(ShowRecipeMenuCoroutine());
        }

        if (player.GetButtonDown("Map"))
        {
            StartCoroutine(ShowMapMenuCoroutine());
        }
    }

    public void ActiveCharacterMenu()
    {
        // The character tab also leaves fight mode and tells the armor and backpack visuals to
        // switch materials; ExitMenu reverts both.
        if (!characterWindow.activeSelf)
        {
            FightMode.instance.DisableFightMode();
            UnactiveAll();

            ShowMenu();
            characterText.color = selectedColor;
            PlayerArmor.instance.ChangeMaterials(false);
            PlayerBackpackExtensions.instance.ChangeMaterials(false);
            characterMenu.activeMenu = true;

        }
        else
            ExitMenu();
        
    }

    public void ActiveJournalMenu()
    {
        if (!journalWindow.activeSelf)
        {
            UnactiveAll();

            ShowMenu();
            journalText.color = selectedColor;
            journalMenu.Active();
            journalWindow.SetActive(true);
        }
        else
            ExitMenu();
    }

    public void ActiveRecipeMenu()
    {
        if (!recipeWindow.activeSelf)
        {
            UnactiveAll();

            ShowMenu();
            recipeText.color = selectedColor;
            recipeWindow.SetActive(true);
        }
        else
            ExitMenu();
    }

    public void ActiveMapMenu()
    {
        if (!mapWindow.activeSelf)
        {
            UnactiveAll();

            ShowMenu();
            mapText.color = selectedColor;
            Map.instance.Refresh();
            mapWindow.SetActive(true);
        }
        else
            ExitMenu();
    }

    /// <summary>
    /// Runs both when switching and when closing, so each tab starts hidden with its label in
    /// normalColor after the inventory menus are refreshed.
    /// </summary>
    private void UnactiveAll()
    {
        Inventory.instance.RefreshMenus();

        characterWindow.SetActive(false);
        recipeWindow.SetActive(false);
        journalWindow.SetActive(false);
        mapWindow.SetActive(false);

        characterText.color =  normalColor;
        recipeText.color = normalColor;
        journalText.color = normalColor;
        mapText.color = normalColor;
    }

    /// <summary>
    /// Crafting mode is turned off before the menu shows. Setting setInteractionFlags then freezes
    /// control and sets timeScale to 0.
    /// </summary>
    private void ShowMenu()
    {
        if (CraftingMode.instance.active)
        {
            CraftingMenu.instance.DisableCrafting();
        }
        mainWindow.SetActive(true);
        settings.setInteractionFlags = true;
    }

    private IEnumerator ShowCharacterMenuCoroutine()
    {
        showing = true;
        FadeManager.instance.ShowQuickFade();
        // A real-time wait is needed here: once a menu is open, timeScale is 0, so a scaled wait
        // would never end and closing would hang.
        yield return new WaitForSecondsRealtime(0.25f);
        ActiveCharacterMenu();
        showing = false;
    }
    private IEnumerator ShowJournalMenuCoroutine()
    {
        showing = true;
        FadeManager.instance.ShowQuickFade();
        yield return new WaitForSecondsRealtime(0.25f);
        ActiveJournalMenu();
        showing = false;
    }

    private IEnumerator ShowRecipeMenuCoroutine()
    {
        showing = true;
        FadeManager.instance.ShowQuickFade();
        yield return new WaitForSecondsRealtime(0.25f);
        ActiveRecipeMenu();
        showing = false;
    }

    private IEnumerator ShowMapMenuCoroutine()
    {
        showing = true;
        FadeManager.instance.ShowQuickFade();
        yield return new WaitForSecondsRealtime(0.25f);
        ActiveMapMenu();
        showing = false;
    }

    /// <summary>
    /// Reverses ShowMenu and the character-tab changes, and also clears the drunk effect flag.
    /// </summary>
    private void ExitMenu()
    {
        UnactiveAll();
        characterMenu.activeMenu = false;
        settings.setInteractionFlags = false;
        PlayerArmor.instance.ChangeMaterials(true);
        PlayerBackpackExtensions.instance.ChangeMaterials(true);
        mainWindow.SetActive(false);
        DrunkEffect.instance.isActive = false;
    }

    /// <summary>
    /// When the map tab is open, running its coroutine toggles the menu closed after the usual
    /// fade.
    /// </summary>
    public void ExitMapMenu()
    {
        StartCoroutine(ShowMapMenuCoroutine());
    }

    /// <summary>
    /// Ignored while another transition is pending.
    /// </summary>
    public void CloseAll()
    {
        if (!showing)
            StartCoroutine(CloseMenuCoroutine());
    }

    private IEnumerator CloseMenuCoroutine()
    {
        showing = true;
        FadeManager.instance.ShowQuickFade();
        yield return new WaitForSecondsRealtime(0.25f);
        ExitMenu();
        showing = false;
    }

    /// <summary>
    /// Reports whether the menu root window is active, whichever tab is shown.
    /// </summary>
    public bool IsPlayerMenuActive()
    {
        return mainWindow.activeSelf;
    }
}

/*
 * A clickable map icon for one area. Its active flag switches the icon texture and registers it as
 * discovered on the map. Hovering shows its localized name, or an undiscovered label, and
 * brightens the icon. Clicking moves the player to the linked world position when the teleport
 * conditions hold. That also updates the day-night state, biome, fog and base UI, then closes the
 * map menu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class MapMarker : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Settings")]
    public Texture2D activeIcon;
    public Texture2D unactiveIcon;

    [Space(10)]
    public int id;
    public string name;
    public Transform worldPos;
    public Transform lastPositionMap;

    [Space(10)]
    public bool isBase;
    public bool canTeleport;
    public BiomeType biomeType;

    [Space(10)]
    public TeleportMachineInteraction teleportMachine;

    private bool _isActive;
    /// <summary>
    /// Every assignment calls Active, so setting this from a trigger immediately updates the icon
    /// and the discovered list.
    /// </summary>
    public bool isActive {
        get { return _isActive; }
        set
        {
            _isActive = value;
            Active();
        }
    }

    RawImage icon;
    CharacterController characterController;
    Transform player;

    void Start()
    {
        SetName();

        icon = GetComponent<RawImage>();

        player = PlayerController.instance.transform;
        characterController = PlayerController.instance.GetComponent<CharacterController>();

        RefreshMarker();
    }

    public void Active()
    {
        // Fetched again here because the setter can run before Start has cached the icon.
        icon = GetComponent<RawImage>();

        if (_isActive)
        {
            icon.texture = activeIcon;
            Map.instance.AddArea(this);
        }
        else
        {
            icon.texture = unactiveIcon;
        }
    }

    /// <summary>
    /// Resets the hover text and sets the idle alpha of 0.7, then reapplies the texture for the
    /// current state.
    /// </summary>
    public void RefreshMarker()
    {
        MapMenu.instance.mapText = null;

        Color c = Color.white;
        c.a = 0.7f;
        icon.color = c;

        Active();
    }

    void SetName()
    {
        // Keeps the inspector name when the menu table has no text for this id.
        string langName = LanguageManager.GetLangText(id, LangType.Menu);
        if (string.IsNullOrEmpty(langName)) return;
        name = langName;
    }

    // Triggers

    // ON CLICK
    public void OnPointerClick(PointerEventData eventData)
    {
        // Teleport machines count only when active and quest item 704 is held.
        bool teleportMachineOn = teleportMachine != null ? teleportMachine.isActive && QuestInventory.instance.CheckItem(704) : false;

        // The editor, or an unlocked map from the console, allows teleporting without a machine.
        bool meetsConditions = (Application.isEditor || teleportMachineOn || ConsoleManager.instance.mapUnlocked);

        if(worldPos != null && meetsConditions)
        {
            if(teleportMachine != null)
            {
                // Inside
                Vector3 pos = worldPos.position + new Vector3(0f, 10f, 0f);
                ThirdPersonCamera.instance.transform.position = pos;
                DayNightCycle.instance.lastOutsidePos = lastPositionMap.position;
                DayNightCycle.instance.inside = true;
                DayNightCycle.instance.isDark = false;

                // Sound
                AudioClip clip = MapMenu.instance.teleportSound;
                PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(clip);
            }
            else
            {
                DayNightCycle.instance.inside = false;
                DayNightCycle.instance.isDark = false;
            }

            DayNightCycle.instance.currentBiome = biomeType;
            Oxygen.instance.RefreshFogOxygenEffect();
            SpawnerManager.instance.UnactiveSpawners();
            BaseNotification.instance.HideTime();
            ConsoleManager.instance.currentBase = null;

            // A CharacterController overrides direct transform moves while enabled, so it is
            // switched off for the teleport.
            characterController.enabled = false;
            player.transform.position = worldPos.position;
            characterController.enabled = true;

            PlayerMenu.instance.ExitMapMenu();
        }
    }

    // ON ENTER
    public void OnPointerEnter(PointerEventData eventData)
    {
        if(teleportMachine != null)
        {
            if (teleportMachine.isActive)
            {
                // Teleport markers replace their name on each hover with a status label that
                // reflects whether the machine is active.
                name = LanguageManager.GetNotification("Teleport ( Active )", 29);       // TELEPORT ( ACTIVE )
            }
            else
            {
                name = LanguageManager.GetNotification("Teleport ( Unactive )", 30);       // TELEPORT ( UNACTIVE )
            }
        }

        string nameText = (_isActive) ? name : LanguageManager.GetNotification("Undiscovered Area", 31);        // UNDISCOVERED AREA
        MapMenu.instance.mapText = nameText;

        // Full alpha while hovered; OnPointerExit restores 0.7.
        Color c = Color.white;
        c.a = 1f;
        icon.color = c;
    }

    // ON OUT
    public void OnPointerExit(PointerEventData eventData)
    {
        MapMenu.instance.mapText = null;

        Color c = Color.white;
        c.a = 0.7f;
        icon.color = c;
    }
}

/*
 * Provides an in-game debug console that opens with the backquote key, but only while the game is
 * paused. When Return is pressed, the typed line is lowercased. It is then either parsed as an
 * "insert <id>" command, which drops an item above the player, or matched against the commands
 * table, whose method strings run by name on this component through Unity's Invoke. The private
 * command methods below are reached only that way, so renaming one breaks its table entry. Base
 * commands do nothing while currentBase is null.
 */
using UnityEngine;
using TMPro;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine.AI;

/// <summary>
/// One console entry. The command text is compared with the lowercased input, so it must be written
/// in lowercase to match. The method field must name a parameterless method of ConsoleManager.
/// </summary>
[System.Serializable]
public class GameCommand
{
    public string command;
    public bool hasValue;
    public string method;
}

public class ConsoleManager : MonoBehaviour
{
    public GameObject consoleWindow;
    public TextMeshProUGUI consoleScreen;
    public TMP_InputField inputField;

    public bool consoleMenu;

    [Space(10)]
    public GameObject walker;
    public GameObject[] hideArray;

    [Space(10)]
    public GameCommand[] commands;

    [Space(10)]
    public bool mapUnlocked;
    public bool unlimitedCrafting;

    public bool hideBuildingGrid;

    [HideInInspector]
    public BuildingBase currentBase;

    /// <summary>
    /// Holds every Item asset found under Resources, loaded once in Start and searched by id for
    /// insert commands.
    /// </summary>
    private Item[] allItems;
    /// <summary>
    /// Counts the items spawned since the console was last opened; each new drop is placed one unit
    /// higher.
    /// </summary>
    private int itemPosition;

    public static ConsoleManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        allItems = Resources.LoadAll("", typeof(Item)).Cast<Item>().ToArray();
        mapUnlocked = false;
        unlimitedCrafting = false;
    }

    private void Update()
    {

        // The console toggles only while paused, but once it is open it keeps reading input even
        // if the pause ends, until HideConsole runs.
        if (Input.GetKeyDown(KeyCode.BackQuote) && PauseMenu.instance.pause)
        {
            consoleMenu = !consoleMenu;

            if (consoleMenu)
            {
                ShowConsole();
            }
            else
            {
                HideConsole();
            }
        }

        if (!consoleMenu)
        {
            return;
        }

        SendCommand();
    }

    private void SendCommand()
    {
        // Empty input sends nothing. After a send, the field is cleared and refocused so the next
        // command can be typed straight away.
        if (inputField.text != "" && Input.GetKeyDown(KeyCode.Return))
        {
            string command = inputField.text.ToLower();


            if (CheckCommand(command))
            {
                string log = "\n> " + command;
                consoleScreen.text += log;
            }
            else
            {
       
                    string error = "\n> Command \"" + command + "\" not found!";
                    consoleScreen.text += error;
            }
            inputField.text = "";
            inputField.ActivateInputField();
            inputField.Select();
        }
    }

    private bool CheckCommand(string text)
    {
        if (text.StartsWith("insert "))
        {
            int value;
            // Every non-digit character is stripped before parsing, so "insert 42" and "insert
            // i4t2" both give 42. If there are no digits, or the number is beyond int range, the
            // parse fails and the command is reported as not found.
            if (!int.TryParse(Regex.Replace(text, "[^0-9]", ""), out value))
                return false;
            if (FindItemById(value))
                return true;
            else
                return false;
        }

        foreach (GameCommand i in commands)
        {
            // The first entry whose text compares equal wins, so later duplicates are never
            // reached.
            if (string.Compare(i.command, text) == 0)
            {
                // Invoke looks up the method by name when it runs, so a misspelled name is not
                // caught at compile time.
                Invoke(i.method, 0f);
                return true;
            }
        }
        return false;
    }

    private void ShowConsole()
    {
        inputField.text = "";
        consoleWindow.SetActive(true);
        inputField.ActivateInputField();
        inputField.Select();
        itemPosition = 0;
    }

    public void HideConsole()
    {
        consoleWindow.SetActive(false);
        consoleMenu = false;
    }

    private void StatsFull()
    {
        PlayerStats stats = PlayerStats.instance;
        stats.currentOxygen = 100;
        stats.currentHealth = 100;
        stats.currentHunger = 100;
    }

    private void UnlockMap()
    {
        mapUnlocked = true;
    }

    private void SetDay()
    {
        DayNightCycle.instance.currentTime = 0.22f;
    }

    private void HideGUI()
    {
        FadeManager.instance.playerGUI.SetActive(false);
    }

    private void ShowGUI()
    {
        FadeManager.instance.playerGUI.SetActive(true);
    }

    private void UnlimitedCrafting()
    {
        unlimitedCrafting = true;
    }

    private void Clear()
    {
        consoleScreen.text = "";
    }

    private void AttackBase()
    {
        if (currentBase == null)
            return;

        currentBase.timeInsideBase = currentBase.attackTime;
    }

    private void EndAttack()
    {
        if (currentBase == null)
            return;

        currentBase.raidSpawner.EndAttack();
    }

    private void TimeReset()
    {
        if (currentBase == null)
            return;

        currentBase.timeInsideBase = 0;
    }

    private void PrintAttackTime()
    {
        if (currentBase == null)
            return;

        // Gives the remaining seconds until targetAttackTime, truncated toward zero by the int
        // cast. For example, 42.9 left prints 42, and a remainder below zero prints as negative.
        int seconds = (int)(currentBase.targetAttackTime - currentBase.timeInsideBase);
        consoleScreen.text += "\n> " + seconds + " seconds";
    }

    private void StopTime()
    {
        DayNightCycle.instance.stopTime = true;
    }

    private void StartTime()
    {
        DayNightCycle.instance.stopTime = false;
    }

    private void CameraLock()
    {
        ThirdPersonCamera.instance.lockCamera = true;
    }

    private void CameraUnlock()
    {
        ThirdPersonCamera.instance.lockCamera = false;
    }

    private void ResetCamera()
    {
        ThirdPersonCamera.instance.lockCamera = false;
        ThirdPersonCamera.instance.offset = 12;
    }

    private void MoveCameraUp()
    {
        ThirdPersonCamera.instance.offset += 1;
    }

    private void MoveCameraDown()
    {
        ThirdPersonCamera.instance.offset -= 1;
    }

    private void CenterTeleport()
    {
        if (currentBase == null)
            return;

        TeleportManager.TeleportToPoint(currentBase.transform.position);
    }

    private void GrowAllNow()
    {
        FarmInteraction[] crops = (FarmInteraction[])FindObjectsOfType(typeof(FarmInteraction));

        foreach (FarmInteraction i in crops)
            i.GrowNow();
    }

    private void NoAttack()
    {
        if (currentBase == null)
            return;

        currentBase.attackTime = 900000;
    }

    private void HideGrid()
    {
        hideBuildingGrid = true;
    }

    private void ShowGrid()
    {
        hideBuildingGrid = false;
    }

    private void InstantSpawn()
    {
        if (currentBase == null)
            return;

        Debug.Log("Not Supported Command");
    }

    private void NormalSpawn()
    {
        if (currentBase == null)
            return;
        Debug.Log("Not Supported Command");
    }

    /// <summary>
    /// The small, medium and big raids differ only in enemiesAmount (10, 20, 30). Each turns on
    /// useCertainEnemies and then forces the attack through AttackBase.
    /// </summary>
    private void SmallRaid()
    {
        if (currentBase == null)
            return;
        currentBase.useCertainEnemies = true;
        currentBase.enemiesAmount = 10;
        AttackBase();
    }

    private void MediumRaid()
    {
        if (currentBase == null)
            return;
        currentBase.useCertainEnemies = true;
        currentBase.enemiesAmount = 20;
        AttackBase();
    }

    private void BigRaid()
    {
        if (currentBase == null)
            return;
        currentBase.useCertainEnemies = true;
        currentBase.enemiesAmount = 30;
        AttackBase();
    }

    private void UseWalker()
    {
        walker.SetActive(true);
        PlayerController.instance.GetComponent<Animator>().SetBool("Sit", true);
    }

    /// <summary>
    /// HidePlayer and ShowPlayer switch every object in hideArray together with the PlayerStats
    /// component.
    /// </summary>
    private void HidePlayer()
    {
        foreach (GameObject i in hideArray)
            i.SetActive(false);
        PlayerStats.instance.enabled = false;
    }

    private void ShowPlayer()
    {
        foreach (GameObject i in hideArray)
            i.SetActive(true);
        PlayerStats.instance.enabled = true;
    }

    private void CameraLerp()
    {
        CameraLock();
        ThirdPersonCamera.instance.CameraLerp();
    }

    private bool FindItemById(int id)
    {
        foreach (Item i in allItems)
        {
            if (i.id == id)
            {
                SpawnItem(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Drops a pooled "DropItem" 10 units above the player plus itemPosition, so successive inserts
    /// land at +10, +11, +12 and so on. Stackable items come as a package of 10; other items come
    /// as a single one.
    /// </summary>
    private void SpawnItem(Item item)
    {
        Vector3 position = PlayerController.instance.transform.position;
        position.y += 10 + itemPosition;
        GameObject obj =ObjectPooler.instance.SpawnPermanent("DropItem", position, Quaternion.identity); 
        int count = item.stackable ? 10 : 1;
        ItemPackage package = new ItemPackage(item, count, 100);
        obj.GetComponent<TakeItem>().itemPackage = package;
        itemPosition++;
    }
}

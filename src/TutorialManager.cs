/*
 * Shows tutorial windows one at a time through a queue, or passes names to TutorialNotification
 * when useOldTutorial is set. ShowMessage queues a window by name and starts the show coroutine
 * only for the first entry; that coroutine waits the window's delay, ends any interaction, locks
 * input and movement, removes chasing enemies and opens the window. CloseMessage, allowed only
 * while a window is open, restores control, records special ids in HelpNotification, drops the
 * window from the queue and shows the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [Header("PopUp Sound")]
    public AudioClip sound;

    [Space(10)]
    public bool useOldTutorial;

    [Header("Tutorial Windows")]
    public List<TutorialMessage> messages = new List<TutorialMessage>();

    public bool HideInEditor;

    /// <summary>
    /// True only while a window is open, so a second close request cannot remove the next queued
    /// message.
    /// </summary>
    bool canClose;
    AudioSource audioSource;
    ControlMapsManager controlMapsManager;
    List<TutorialMessage> currentMessages = new List<TutorialMessage>();

    public static TutorialManager instance;


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        controlMapsManager = ControlMapsManager.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        // In the new mode, the windows of HelpNotification are hidden at start.
        if (!useOldTutorial)
        {
            DisableOldHelpNotiffication();
        }
    }

    public void ShowMessage(string name)
    {
        // With HideInEditor set, tutorials are skipped when running in the editor.
        if (Application.isEditor && HideInEditor) return;

        if (useOldTutorial)
        {
            TutorialNotification.instance.ShowMessage(name);
        }
        else
        {
            TutorialMessage message = GetMessage(name);

            if (message == null) return;

            // Messages with a special id are shown once, tracked in HelpNotification's saved list
            // from their closing, and queued once until then.
            if (message.useSpecialID && (HelpNotification.instance.displayedMessages.Contains(message.id) || currentMessages.Contains(message))) return;

            currentMessages.Add(message);

            // Later messages wait in the queue; CloseCoroutine shows each one in turn.
            if (currentMessages.Count == 1)
            {
                StartCoroutine(ShowWindowCoroutine());
            }
        }
    }

    IEnumerator ShowWindowCoroutine()
    {
        if (currentMessages.Count == 0) yield break;

        // The delay comes from the head of the queue and counts from the trigger or from the
        // previous window's closing.
        yield return new WaitForSeconds(currentMessages[0].delayTime);

        if (InteractionInfo.instance.currentInteraction != null)
        {
            InteractionInfo.instance.currentInteraction.GetComponent<Interactable>().EndInteraction();
        }

        // Both control maps and player movement and rotation stay off until CloseCoroutine turns
        // them back on.
        controlMapsManager.EnableUI = false;
        controlMapsManager.EnableDefault = false;
        PlayerController.instance.canMove = false;
        PlayerController.instance.canRotate = false;

        DisableEnemies();

        canClose = true;

        currentMessages[0].window.SetActive(true);
        audioSource.PlayOneShot(sound);

        yield return null;
    }

    IEnumerator CloseCoroutine()
    {
        if (currentMessages.Count == 0) yield break;

        controlMapsManager.EnableUI = true;
        controlMapsManager.EnableDefault = true;
        PlayerController.instance.canMove = true;
        PlayerController.instance.canRotate = true;

        canClose = false;
        TutorialMessage message = currentMessages[0];
        message.window.SetActive(false);

        if (message.useSpecialID)
        {
            HelpNotification.instance.displayedMessages.Add(message.id);
        }

        currentMessages.Remove(message);
        // Starting the show coroutine again picks the next queued window; with an empty queue it
        // ends at once.
        StartCoroutine(ShowWindowCoroutine());

        yield return null;
    }

    public void CloseMessage()
    {
        if (canClose)
        {
            StartCoroutine(CloseCoroutine());
        }
    }

    TutorialMessage GetMessage(string name)
    {
        // The first message with a matching name wins; an unknown name returns null, which
        // ShowMessage ignores.
        foreach (var message in messages)
        {
            if (message.name == name)
            {
                return message;
            }
        }
        return null;
    }

    public void DisableOldHelpNotiffication()
    {
        foreach (var message in HelpNotification.instance.helpMessages)
        {
            message.window.SetActive(false);
        }
    }

    public void DisableEnemies()
    {
        for (int i = SpawnerManager.instance.chasingEnemies.Count - 1; i >= 0; i--)
        {
            // Raid enemies and bosses are not a Spawner's agents: each goes back to its own spawner.
            GameObject enemy = SpawnerManager.instance.chasingEnemies[i];
            IAgent agent = enemy.GetComponent<IAgent>();
            RaidAgentAI raidAgent = enemy.GetComponent<RaidAgentAI>();
            if (agent != null)
            {
                agent.currentSpawner.UnactiveEnemy();
            }
            else if (raidAgent != null)
            {
                raidAgent.UnactiveEnemy();
            }
            else
            {
                enemy.GetComponent<BossAI>().currentSpawner.UnactiveEnemy();
            }
        }
    }

    [System.Serializable]
    public class TutorialMessage
    {
        [Header("Settings")]
        public string name;
        public GameObject window;
        public float delayTime;

        [Header("Special ID (save)")]
        public bool useSpecialID;
        public int id;
    }
}

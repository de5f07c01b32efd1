/*
 * Runs interactive key rebinding for player 0 with a Rewired InputMapper and stores maps through
 * ReInput.userDataStore. RemapKey, called by remap buttons, records the binding to replace and
 * starts listening after a short real-time delay. It then switches the UI maps off, shows the
 * remap screen and restarts a five-second countdown that matches the mapper timeout. A mapped
 * input stops both and raises onKeyRefreshChanged; any stop, including a timeout, hides the screen
 * and turns the UI maps back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rewired;

public class RemapManager : MonoBehaviour
{
    public delegate void OnKeyRefresh();
    public GameObject remapScreen;
    public TextMeshProUGUI counter;

    private const string uiCategory = "UI";
    private InputMapper inputMapper_keyboard = new InputMapper();
    /// <summary>
    /// The binding that the current remap replaces, kept from RemapKey until OnInputMapped.
    /// </summary>
    private TargetMapping _replaceTargetMapping;
    private IEnumerator counterCoroutine;

    static public RemapManager instance;
    public OnKeyRefresh onKeyRefreshChanged;


    private void Awake()
    {
        instance = this;
    }

    private Player player
    {
        get
        {
            return ReInput.players.GetPlayer(0);
        }
    }

    private void OnEnable()
    {
        inputMapper_keyboard.options.timeout = 5f;
        inputMapper_keyboard.options.allowButtonsOnFullAxisAssignment = false;
        inputMapper_keyboard.InputMappedEvent += OnInputMapped;
        inputMapper_keyboard.StoppedEvent += OnStopped;
        // Only creates the iterator, which gives RemapKey and OnDisable a countdown handle to stop
        // before any countdown has run.
        counterCoroutine = StartCounterCoroutine();
    }

    private void OnDisable()
    {
        inputMapper_keyboard.Stop();
        // Clears the listeners, which OnEnable adds again the next time it runs.
        inputMapper_keyboard.RemoveAllEventListeners();
        StopCoroutine(counterCoroutine);
    }

    private void Start()
    {
    }

    public void LoadDefaultMap()
    {
        player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);

        // Resetting the keyboard maps to defaults also stores them at once.
        ReInput.userDataStore.Save();

        Refresh();
    }

    public void SaveMap()
    {
        ReInput.userDataStore.Save();
    }

    public void LoadMap()
    {
        ReInput.userDataStore.Load();

        Refresh();
    }

    public void RemapKey(ControllerMap controllerMap, InputAction inputAction, AxisRange axisRange, int actionElementMapID)
    {
        ControllerMap realControllerMap;

        if (controllerMap.ContainsElementMap(actionElementMapID))
        {
            realControllerMap = controllerMap;
        }
        else
        {
            // When the map has no such binding, such as id -1, there is nothing to delete after
            // mapping.
            realControllerMap = null;
        }

        _replaceTargetMapping = new TargetMapping(realControllerMap, actionElementMapID);

        StartCoroutine(StartListenKeyCoroutine(controllerMap, inputAction, actionElementMapID, axisRange));

        StopCoroutine(counterCoroutine);

        counterCoroutine = StartCounterCoroutine();

        StartCoroutine(counterCoroutine);
    }

    private IEnumerator StartListenKeyCoroutine(ControllerMap controllerMap, InputAction inputAction, int actionElementMapToReplaceId, AxisRange axisRange)
    {
        // A real-time wait, so it still passes while the time scale is zero.
        yield return new WaitForSecondsRealtime(0.1f);

        // Start listening for input
        inputMapper_keyboard.Start(
            new InputMapper.Context
            {
                actionId = inputAction.id,
                controllerMap = controllerMap,
                actionRange = axisRange,
                actionElementMapToReplace = controllerMap.GetElementMap(actionElementMapToReplaceId)
            });

        player.controllers.maps.SetMapsEnabled(false, uiCategory);

        remapScreen.SetActive(true);
    }


    private IEnumerator StartCounterCoroutine()
    {
        counter.text = 5.ToString();

        // Example: shows 5, then counts 4 down to 0 in one-second real-time steps, reaching 0
        // after five seconds, when the mapper times out.
        for (int i = 5; i >= 0; i--)
        {
            counter.text = i.ToString();
            yield return new WaitForSecondsRealtime(1f);
        }
    }


    // Called when the Input Mapper has mapped an input
    private void OnInputMapped(InputMapper.InputMappedEventData data)
    {
        StopCoroutine(counterCoroutine);
        inputMapper_keyboard.Stop();

        // Removes the replaced binding only when the new one landed in another map.
        if (_replaceTargetMapping.controllerMap != null && data.actionElementMap.controllerMap != _replaceTargetMapping.controllerMap)
        {
            _replaceTargetMapping.controllerMap.DeleteElementMap(_replaceTargetMapping.actionElementMapId);
        }

        Refresh();
    }

    private void OnStopped(InputMapper.StoppedEventData data)
    {
        remapScreen.SetActive(false);
        player.controllers.maps.SetMapsEnabled(true, uiCategory);
    }

    private void Refresh()
    {
        onKeyRefreshChanged?.Invoke();
    }

    private struct TargetMapping
    {
        public ControllerMap controllerMap;
        public int actionElementMapId;

        public TargetMapping(ControllerMap _controllerMap, int _actionElementMapId)
        {
            controllerMap = _controllerMap;
            actionElementMapId = _actionElementMapId;
        }
    }
}

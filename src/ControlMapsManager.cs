/*
 * Holds two switches that enable or disable player 0's Rewired maps in the "UI" and "Default"
 * categories. Only the property setters reach Rewired, not the serialized fields on their own, and
 * Start turns both categories on.
 */
using UnityEngine;
using Rewired;

public class ControlMapsManager : MonoBehaviour
{
    public static ControlMapsManager instance;

    [SerializeField] private bool _enableUI;
    public bool EnableUI 
    {
        get 
        {
            return _enableUI;
        }

        set
        {
            _enableUI = value;
            // Example: setting EnableUI to false turns off every UI map of player 0.
            SetControlMap("UI", _enableUI);
        }
    }

    [SerializeField] private bool _enableDefault;
    public bool EnableDefault
    {
        get
        {
            return _enableDefault;
        }

        set
        {
            _enableDefault = value;
            SetControlMap("Default", _enableDefault);
        }
    }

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
        EnableDefault = true;
        EnableUI = true;
    }

    private void SetControlMap(string mapName, bool value)
    {
        player.controllers.maps.SetMapsEnabled(value, mapName);
    }
}

/*
 * Labels a remap button with the key currently bound to one Rewired action and starts a rebind on
 * click. Start resolves the action from buttonName and subscribes SetButtonName to RemapManager's
 * refresh delegate, so every remap redraws all labels. The binding is looked up in player 0's
 * Default map for controllerType and filtered by axisRange; alternative selects the second
 * matching binding instead of the first. Hovering swaps the Image colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Rewired;
using UnityEngine.UI;

public class ButtonRemap : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    private const string category = "Default";
    private const string layout = "Default";

    [Header("Button Settings")]
    public ControllerType controllerType;
    public AxisRange axisRange;
    public bool alternative;
    public string buttonName;
    public TextMeshProUGUI buttonText;

    [Header("Color Settings")]
    public Color colorNormal = Color.white;
    public Color colorSelected = Color.white;

    /// <summary>
    /// Null when buttonName matches no action; SetButtonName then leaves the label as it is.
    /// </summary>
    private InputAction currentInputAction;


    private Player player
    {
        get
        {
            return ReInput.players.GetPlayer(0);
        }
    }

    private void OnEnable()
    {
        SetColor(colorNormal);
    }

    private void Start()
    {
        GetInputAction();
        SetButtonName();

        RemapManager.instance.onKeyRefreshChanged += SetButtonName;
    }

    private void GetInputAction()
    {
        currentInputAction = ReInput.mapping.GetAction(buttonName);

        if (currentInputAction == null)
        {
            Debug.Log("Error: " + buttonName + " not found!");
        }
    }

    private void SetButtonName()
    {
        if (currentInputAction == null)
        {
            return;
        }

        string buttonName = string.Empty;

        ControllerMap controllerMap = GetControllerMap();
        // With no such controller there is no map, and so no binding.
        ActionElementMap actionElementMap = controllerMap != null ? GetActionElementMap(controllerMap) : null;

        buttonName = actionElementMap != null ? actionElementMap.elementIdentifierName : string.Empty;

        // An unbound slot or one named "None" shows as "-".
        if (buttonName == "None" || string.IsNullOrEmpty(buttonName))
        {
            buttonName = "-";
        }

        buttonText.text = buttonName;
    }

    private ActionElementMap GetActionElementMap(ControllerMap controllerMap)
    {
        var mapsWithAction = controllerMap.ElementMapsWithAction(currentInputAction.id);

        List<ActionElementMap> maps = new List<ActionElementMap>();

        foreach (ActionElementMap map in mapsWithAction)
        {
            if (map.ShowInField(axisRange))
            {
                maps.Add(map);
            }
        }

        // Example: with two bindings, alternative picks maps[1]; with only one binding,
        // alternative yields null and the label shows "-".
        if (maps.Count > 1 && alternative)
        {
            return maps[1];
        }
        else if (maps.Count > 0 && !alternative)
        {
            return maps[0];
        }

        return null;
    }

    /// <summary>
    /// Makes the same selection as GetActionElementMap but returns the binding id, or -1 when the
    /// chosen slot is empty.
    /// </summary>
    private int GetActionElementMapID(ControllerMap controllerMap)
    {
        var mapsWithAction = controllerMap.ElementMapsWithAction(currentInputAction.id);

        List<ActionElementMap> maps = new List<ActionElementMap>();

        foreach (ActionElementMap map in mapsWithAction)
        {
            if (map.ShowInField(axisRange))
            {
                maps.Add(map);
            }
        }

        if (maps.Count > 1 && alternative)
        {
            return maps[1].id;
        }
        else if (maps.Count > 0 && !alternative)
        {
            return maps[0].id;
        }

        return -1;
    }

    private ControllerMap GetControllerMap()
    {
        // Controller index 0 of controllerType, with category and layout both "Default".
        return player.controllers.maps.GetMap(controllerType, 0, category, layout);
    }

    private void SetColor(Color color)
    {
        // Colour changes apply only when the object carries an Image.
        if (gameObject.HasComponent<Image>())
        {
            GetComponent<Image>().color = color;
        }
    }



    public void OnPointerClick(PointerEventData eventData)
    {
        ControllerMap controllerMap = GetControllerMap();
        if (controllerMap == null)
            return;

        int actionElementMapId = GetActionElementMapID(controllerMap);

        // The id is -1 when this slot has no binding yet; RemapManager replaces a binding only
        // when the map contains the id.
        RemapManager.instance.RemapKey(controllerMap, currentInputAction, axisRange, actionElementMapId);
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        SetColor(colorSelected);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SetColor(colorNormal);
    }
}

/*
 * Holds the on-screen interaction texts: a label that follows the mouse, a bar info text and a
 * slot info tooltip. Other code sets SetText, and Update copies it into the label each frame,
 * moving the label to the cursor only while text is present. SetBarText and SetInfoSlotText
 * position and fill the other two directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UIElements;

public class NotificationInteraction : MonoBehaviour
{
    public RectTransform interactionGameObject;
    public RectTransform barInfo;
    public RectTransform slotInfo;

    private TextMeshProUGUI interactionText;
    private TextMeshProUGUI barInteractionText;
    private TextMeshProUGUI slotInteractionText;

    private ControllerSettings settings;
    private GamepadInteraction interaction;
    private string _setText;
    public string SetText { get => _setText; set => _setText = value; }

    public static NotificationInteraction instance;

    void Awake()
    {
        // Assigned in Awake so that scripts reading instance in their Start find it set.
        instance = this;
    }

    void Start()
    {
        Initialization();
    }

    void Initialization()
    {
        settings = ControllerSettings.instance;
        interaction = GamepadInteraction.instance;
        interactionText = interactionGameObject.GetComponent<TextMeshProUGUI>();
        barInteractionText = barInfo.GetComponent<TextMeshProUGUI>();
        // Unlike the other two texts, the slot text sits on a child of slotInfo.
        slotInteractionText = slotInfo.GetComponentInChildren<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // With no text, the label is emptied and left where it was.
        if (_setText == null)
        {
            interactionText.text = _setText;
            return;
        }

        SetMousePosition();

        interactionText.text = _setText;
    }

    void SetMousePosition()
    {
        float x = Input.mousePosition.x;
        float y = Input.mousePosition.y;

        interactionGameObject.position = new Vector2(x, y);
    }

    public void SetBarText(Vector3 position, string text)
    {
        Vector3 currentPosition = barInfo.position;
        // Only x follows the given position; the bar keeps its own height and depth.
        currentPosition.x = position.x;

        barInfo.position = currentPosition;
        barInteractionText.text = text;
    }

    public void SetInfoSlotText(Vector3 position, string text)
    {
        // A null text hides the tooltip; any other value moves, fills and shows it.
        if(text != null)
        {
            slotInfo.position = position;
            slotInteractionText.text = text;
            slotInfo.gameObject.SetActive(true);
        }
        else
        {
            slotInfo.gameObject.SetActive(false);
        }
    }

    void SetRectGamepadPosition()
    {
        if (interaction.currentTarget == null) return;

        var layerMask = 1 << 12;

        if (Physics.Raycast(interaction.currentTarget.transform.position + new Vector3(0f, 20f, 0f), Vector3.down, out var hit, 100f, layerMask))
        {
            Vector3 raycastPoint = hit.point + new Vector3(0f, 0.5f, 0f);
            Vector3 pos = Camera.main.WorldToScreenPoint(raycastPoint);
            pos.y = Screen.height - pos.y;
        }
    }
}

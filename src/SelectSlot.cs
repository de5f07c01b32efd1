using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the slot selection handlers: the slot on this object and its selection frame, shown
/// while the slot is selected (gamepad navigation).
/// </summary>
public class SelectSlot : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	public GameObject selectedGraphic;

	[HideInInspector]
	public Slot slot;
	[HideInInspector]
	public InteractionInfo interactionInfo;
	[HideInInspector]
	public ControllerSettings settings;

	public void Initialization()
	{
		slot = GetComponent<Slot>();
		interactionInfo = InteractionInfo.instance;
		settings = ControllerSettings.instance;
	}

	public void HideSelectedGraphic()
	{
		selectedGraphic.SetActive(false);
	}

	public void OnSelect(BaseEventData eventData)
	{
		selectedGraphic.SetActive(true);
	}

	public void OnDeselect(BaseEventData eventData)
	{
		HideSelectedGraphic();
	}
}

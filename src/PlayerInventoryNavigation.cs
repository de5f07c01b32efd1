using UnityEngine;

/// <summary>
/// The hotbar: the first slotCount slots of the player's inventory. Number keys and the mouse wheel
/// select one, a frame marks it and its item is held in hand.
/// </summary>
public class PlayerInventoryNavigation : MonoBehaviour
{
	public int slotCount = 6;
	public RectTransform selectedFrame;

	public bool canUseSlotBar = true;

	public delegate void OnSlotChanged();

	public OnSlotChanged onSlotChangedCallback;

	int _selectedSlotID;
	public int selectedSlotID
	{
		get { return _selectedSlotID; }
		set
		{
			_selectedSlotID = value;
			RefreshSelection();
		}
	}

	public static PlayerInventoryNavigation instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// The held item follows every change of the selected slot's contents too.
		onSlotChangedCallback += RefreshSelection;
		RefreshSelection();
	}

	void Update()
	{
		if (!canUseSlotBar)
			return;

		for (int i = 0; i < slotCount && i < 9; i++)
		{
			if (Input.GetKeyDown(KeyCode.Alpha1 + i))
				Select(i);
		}

		// The wheel turns the building preview while the building gun is out.
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		if (scroll != 0 && !BuildingGun.instance.show)
			Select((_selectedSlotID + (scroll > 0 ? slotCount - 1 : 1)) % slotCount);
	}

	void Select(int slotID)
	{
		if (slotID == _selectedSlotID)
			return;

		// The callback runs RefreshSelection with the other listeners.
		_selectedSlotID = slotID;

		if (onSlotChangedCallback != null)
			onSlotChangedCallback.Invoke();
	}

	void RefreshSelection()
	{
		Slot slot = ItemManager.GetInventorySlotFromID(_selectedSlotID);

		selectedFrame.position = slot.transform.position;
		EquipItem.instance.currentEquipped = slot;
	}
}

/*
 * Drives the crafting table window. It lists the TableItems of currentType as slots, six per page,
 * shows the chosen recipe's requirements and skill levels, and crafts it. Setting active rebuilds
 * and shows the window or plays its hide animation. Craft takes the required items, then puts the
 * result in the inventory or, when it does not fit, into a package dropped near the table. MoveUp
 * and MoveDown page by switching which six slots are active, and the page label is computed from
 * the first active slot.
 */
using Rewired;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// Description: Zarządza wszystkimi menu for stołu do rzemiosła.
// Kod odpowiedzialny za UI.
public class TableMenu : MonoBehaviour {
	// GUI
	public GameObject tableUI;
	public GameObject tableSlotPrefab;

	[Space(10)]
	public Transform slotParent;
	public Transform requiredParent;
	public TextMeshProUGUI pagesText;
	/// <summary>
	/// Number of slots built by the last GenerateMenu; CountPages divides it by six.
	/// </summary>
	int itemCount = 1;

	[Header("Selected Item")]
	public TextMeshProUGUI nameTop;
	public RawImage icon;

	[Space(10)]
	public GameObject description_parent01; // typ
	public TextMeshProUGUI description;

	[Space(10)]
	public GameObject description_parent02; // typ
	public TextMeshProUGUI description_top;
	public TextMeshProUGUI description_bottom;

	[Space(10)]
	public TextMeshProUGUI technologyPoints;
	public TextMeshProUGUI blacksmithingPoints;
	public TextMeshProUGUI alchemyPoints;

	[Header("Sound Effects")]
	public AudioClip craftSound;
	public AudioClip cancelSound;
	public AudioClip passSound;

	// Data
	[HideInInspector]
	public TableItemType currentType;
	public TableItem[] items;
	private TableItem currentItem;

	Inventory inventory;
	AudioSource audioSource;
	Animator animator;
	PlayerSkills playerSkills;

	/// <summary>
	/// Height above the interaction where the next dropped package appears; reset to 1.2 on each
	/// opening and raised by 0.4 per new package.
	/// </summary>
	float packageHeight = 1.2f;
	/// <summary>
	/// Packages dropped during this opening, so later crafts of a stackable item can add to them;
	/// cleared when the window closes.
	/// </summary>
	List<ItemPackage> currentPackages = new List<ItemPackage>();

	public static TableMenu instance;

	private bool _active;
	public bool active {
		get { return _active; }
		set {
			_active = value;
			ShowMenu();
		}
	}


    private void Awake()
    {
		instance = this;
    }

    private void Start()
    {
		playerSkills = PlayerSkills.instance;
		animator = tableUI.GetComponent<Animator>();
		audioSource = PlayerController.instance.GetComponent<AudioSource>();
		inventory = Inventory.instance;

		items = Resources.LoadAll("TableItems", typeof(TableItem)).Cast<TableItem>().ToArray();
		items = items.OrderBy(x => x.id).ToArray();

		GenerateMenu();
	}

	public void ShowMenu() {
		if (_active) {
			GenerateMenu();
			tableUI.SetActive(true);
			packageHeight = 1.2f;
		} else {
			// Forgetting the packages means crafts after reopening spawn new packages instead of
			// stacking onto old ones.
			currentPackages.Clear();
			animator.SetTrigger("hide");
		}
	}

	public void Craft() {
		if (CheckInventory.CheckIsAvailable(currentItem)) {
			// The reward is read before the required items are taken; once they are taken, the
			// inventory and slot callbacks run when set, so open panels show the new counts.
			Item reward = currentItem.readyItem;

			// remove required itmes
			foreach (var item in currentItem.required) {
				CheckInventory.TakeItemFromInventory(item.item, item.amount);
			}

			// Update panel - inventory method
			if (Inventory.instance.onInventoryChangedCallback != null) {
				Inventory.instance.onInventoryChangedCallback.Invoke();
			}
			if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null) {
				PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
			}

			// Play sound
			audioSource.PlayOneShot(craftSound);

			// Add item or drop item

			// Search for slot - > Inventory
			int fits = 0;
			// fits is needed only for the out parameter; the item itself is added through
			// AddItemToInventory.
			if (ItemManager.CanAddItem(inventory.slotsParent, reward, 1, out fits)) {
				inventory.AddItemToInventory(reward, 1, 100);
			} else {
				DropTablePackage(reward);
				Debug.Log("dodaje paczke, bo inventory pełne!");
			}

			GenerateSelectedPanel(currentItem);

		} else {
			AddMessage("You can't craft it", 4);
			audioSource.PlayOneShot(cancelSound);
		}
	}

	private void DropTablePackage(Item item) {
		// Every package of the same stackable item holding fewer than 10 gets one more. A new
		// package is spawned only when none took it, so a non-stackable result always gets its own
		// package.
		bool spawnNewPackage = true;
		foreach (var package in currentPackages) {
			if (package.item.id == item.id && item.stackable) {
				if (package.amount < 10) {
					package.amount += 1; // + 1
					spawnNewPackage = false;
				}
			}
		}

		if (spawnNewPackage) {
			Vector3 packagePos = Vector3.zero;
			// New packages go above the current interaction, each 0.4 higher than the last (1.2,
			// 1.6, 2.0); without an interaction they use the inventory's drop point.
			if (InteractionInfo.instance.currentInteraction != null) {
				packagePos = InteractionInfo.instance.currentInteraction.transform.position + new Vector3(0, packageHeight, 0);
			} else {
				packagePos = Inventory.instance.dropItemPosition.position;
			}

			packageHeight += 0.4f;

			var package = DropManager.instance.DropPackage(item, 1, packagePos);
			currentPackages.Add(package);
		}
	}

	// Generate Items in Table "Item Menu (left)"
	private void GenerateMenu() {
		// Old slots are destroyed first so a change of currentType rebuilds the list from scratch.
		AllObjects.DestroyInsideParent(slotParent);

		int slotId = 0;
		foreach (var item in items) {
			if (item.tableType == currentType)    /// Panel
            {
				// The first matching item fills the right panel; when no item matches, the panel
				// keeps the previous item.
				if(slotId == 0)
                {
					GenerateSelectedPanel(item); // defualt filling panel with item
				}

				GameObject slotObject = Instantiate(tableSlotPrefab, slotParent);
				if(slotId >= 6) {	// 0, 1, 2, 3, 4, 5, 
					slotObject.SetActive(false);
				}

				var slot = slotObject.GetComponent<TableSlot>();
				slot.icon.texture = item.readyItem.icon;
				slot.itemName.text = item.GetName();
				slot.item = item;
				slot.index = slotId;
				slotId++;
			}
		}
		itemCount = slotId;
		SetPageStart();
	}

	// Generate Items in Table "Selected item (right)"
	public void GenerateSelectedPanel(TableItem item) {
		// Base info
		currentItem = item;
		SetItemDescription();

		// Requirements
		int requiredChildren = requiredParent.childCount;
		// Requirement rows reuse the fixed children of requiredParent: row i shows requirement i
		// and spare rows are hidden; requirements beyond the child count are not shown.
		for (int i = 0; i < requiredChildren; i++) {
			if (i < item.required.Length) {
				RequiredSlot slot = requiredParent.GetChild(i).GetComponent<RequiredSlot>();

				int invAm = CheckInventory.CheckItemAmount(item.required[i].item);
				int reqAm = item.required[i].amount;

				slot.icon.texture = item.required[i].item.icon;
				// Shown as have / need, e.g. 3 / 5 in red; it turns green once the inventory holds
				// at least the required amount.
				slot.amount.text = invAm + " / " + reqAm;
				slot.item = item.required[i].item;
				slot.amount.color = SetColor(invAm, reqAm);
				requiredParent.GetChild(i).gameObject.SetActive(true);
			} else {
				requiredParent.GetChild(i).gameObject.SetActive(false);
			}
		}

		// SKILLS
		technologyPoints.text = item.technology.ToString();
		technologyPoints.color = playerSkills.technology >= item.technology ? Color.green : Color.red;
		
		blacksmithingPoints.text = item.blacksmithing.ToString();
		blacksmithingPoints.color = playerSkills.blacksmithing >= item.blacksmithing ? Color.green : Color.red;

		alchemyPoints.text = item.alchemy.ToString();
		alchemyPoints.color = playerSkills.alchemy >= item.alchemy ? Color.green : Color.red;
	}

	private Color SetColor(int inventoryAmount, int requiredAmount) {
		if (inventoryAmount >= requiredAmount) return Color.green;
		else return Color.red;
	}

	private void SetItemDescription() {
		TableItem item = currentItem;

		description_parent01.SetActive(false);
		description_parent02.SetActive(false);

		// GetType compares the exact type, so only Weapon and Armor themselves get the two-part
		// layout with a stat line; every other result uses the single description.
		if (item.readyItem.GetType() == typeof(Weapon)) {
			var weapon = (Weapon)item.readyItem;

			description_parent02.SetActive(true);
			description_top.text = item.GetDescription();
			description_bottom.text = LanguageManager.GetNotification("Damage:", 20) + " " + weapon.damage;
		}

		else if (item.readyItem.GetType() == typeof(Armor)) {
			var armor = (Armor)item.readyItem;

			description_parent02.SetActive(true);
			description_top.text = item.GetDescription();
			description_bottom.text = LanguageManager.GetNotification("Defense:", 24) + " " + armor.defense;
		}

		else {
			description_parent01.SetActive(true);
			description.text = item.GetDescription();
		}

		nameTop.text = item.GetName();
		icon.texture = item.readyItem.icon;
	}

	// MOVING

	public void MoveUp() {
		// Shows up to six slots just before the first visible one, e.g. first visible 6 shows 0 to
		// 5; on the first page it plays the cancel sound instead.
		int childs = slotParent.childCount;
		int firstActiveId = GetFirstActiveId();

		if (firstActiveId == 0) {
			audioSource.PlayOneShot(cancelSound, 0.7f);
			return;
		}

		foreach (Transform child in slotParent) {
			child.transform.gameObject.SetActive(false);
		}

		int onSlot = 0;
		for (int i = firstActiveId - 1; i >= 0; i--) {
			if (onSlot == 6) break;
			slotParent.GetChild(i).gameObject.SetActive(true);
			onSlot++;
		}

		SetPage();
		audioSource.PlayOneShot(passSound);
	}

	public void MoveDown() {
		// Index of the last slot; -1 when there are none, which together with GetLastActiveId's 0
		// leads to the cancel branch.
		int childs = slotParent.childCount - 1;
		int lastActiveId = GetLastActiveId();

		if (childs <= lastActiveId) {
			audioSource.PlayOneShot(cancelSound, 0.7f);
			return;
		}

		foreach (Transform child in slotParent) {
			child.transform.gameObject.SetActive(false);
		}

		int onSlot = 0;
		// With 13 slots and 6 to 11 visible, only slot 12 is shown on the last page.
		for (int i = lastActiveId + 1; i <= childs; i++) {
			if (onSlot == 6) break;
			slotParent.GetChild(i).gameObject.SetActive(true);
			onSlot++;
		}

		SetPage();
		audioSource.PlayOneShot(passSound);
	}

	private int GetFirstActiveId() {
		foreach (Transform child in slotParent) {
			if (child.gameObject.activeSelf) {
				return child.GetSiblingIndex();
			}					
		}
		return 0;
	}

	private int GetLastActiveId() {
		int childs = slotParent.childCount - 1;
		for (int i = childs; i >= 0; i--) {
			if (slotParent.GetChild(i).gameObject.activeSelf) {
				return i;
			}
		}
		return 0;
	}

	// Close window by clicking button in the table page
	public void CloseWindow() {
		// clear table menu
		InteractionInfo.instance.currentInteraction.GetComponent<Interactable>().EndInteraction();
		// Setting active runs ShowMenu, which plays the hide animation; the previous line needs a
		// current interaction.
		active = false;
	}

	private void SetPageStart() {
		int pages = CountPages();
		int page = 1;
		pagesText.text = page + " / " + pages;
	}

	private void SetPage() {
		int pages = CountPages();
		int page = GetCurrentPage();
		pagesText.text = page + " / " + pages;
	}

	private int CountPages() {
		// Decimal division keeps the fraction for the ceiling: 13 slots give 3 pages, and 0 slots
		// give 0, shown as 1 / 0.
		return System.Decimal.ToInt32(System.Math.Ceiling(System.Decimal.Divide(itemCount, 6)));
	}

	private int GetCurrentPage() {
		// First visible index 6 gives ceil(7 / 6) = 2, the second page.
		return System.Decimal.ToInt32(System.Math.Ceiling(System.Decimal.Divide(GetFirstActiveId() + 1, 6)));
	}

	void AddMessage(string text, int id) {
		// The text is localized by LanguageManager through its id and queued on Notification with
		// the Quest icon.
		Message messageObject = new Message();
		messageObject.text = LanguageManager.GetNotification(text, id);
		messageObject.icon = Notification.instance.Quest;

		Notification.instance.messages.Add(messageObject);
	}
}

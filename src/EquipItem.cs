/*
 * Rebuilds what the player holds whenever currentEquipped is assigned. The setter clears
 * holdParent and turns hand IK off, then instantiates one hold model there. The building gun takes
 * priority over the slot, and an empty slot leaves the hands empty. A Weapon uses its own prefab,
 * and anything else uses its holdPrefab.
 */
using UnityEngine;

public class EquipItem : MonoBehaviour
{
    public Transform holdParent;
    public Item currentItem;

    Slot _currentEquipped;
    GameObject equippedPrefab;

    public Slot currentEquipped 
    { 
        get 
        {
            return _currentEquipped;
        } 
        set
        {
            _currentEquipped = value;
            SetCurrentItem();
        }
    }

    public static EquipItem instance;

    void Awake()
    {
        instance = this;
    }

    void SetCurrentItem()
    {
        ResetCurrent();

        // Checked before the slot, so while the gun shows, the slot's contents are ignored, even
        // when the slot is empty.
        if (BuildingGun.instance.show)
        {
            SetBuildingGun();
            return;
        }

        if (_currentEquipped.empty)
        {
            return;
        }

        // This is an exact type test, so subclasses of Weapon go to SetItem.
        if (_currentEquipped.inventoryItem.item.GetType() == typeof(Weapon))
        {
            SetWeapon();
        }
        else 
        {
            SetItem();
        }
    }

    public void ResetCurrent()
    {
        AllObjects.DestroyInsideParent(holdParent);
        PlayerIK.instance.activeIK = false;
    }

    private void SetWeapon()
    {
        Item weapon = _currentEquipped.inventoryItem.item;
        Instantiate(((Weapon)weapon).prefab, holdParent);
        currentItem = weapon;
        // For weapons, hand IK is on only outside fight mode.
        if(FightMode.instance.isActive)
        {
            PlayerIK.instance.activeIK = false;
        }
        else
        {
            PlayerIK.instance.activeIK = true;
        }
    }

    private void SetItem()
    {
        Item item = _currentEquipped.inventoryItem.item;
        Instantiate(item.holdPrefab, holdParent);
        currentItem = item;
        PlayerIK.instance.activeIK = true;
    }

    private void SetBuildingGun()
    {
        Item buildingGun = BuildingGun.instance.buildingGun;
        Instantiate(buildingGun.holdPrefab, holdParent);
        currentItem = buildingGun;
        PlayerIK.instance.activeIK = true;
    }
}

/*
 * Handles hits on an agent: melee hits arrive through HitCollision from WeaponDetector, gun hits
 * through OnParticleCollision. Each accepted hit swaps in hitMaterial for colorChangeTime seconds,
 * plays a random hit sound from the player's AudioSource and subtracts damage from
 * AgentStats.currentHealth. While the material is swapped, canChange is false and further hits are
 * dropped entirely, damage included. Melee hits also spawn pooled sparks, show a damage number and
 * wear down the weapon in the selected slot, switching to another weapon or leaving fight mode
 * when it breaks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AgentStats))]
public class HitDetector : MonoBehaviour
{
    public Material normalMaterial;
    public Material hitMaterial;
    public float colorChangeTime = 0.2f;

    [Space(10)]
    public AudioClip[] hitsSounds;

    public Renderer render;

    AudioSource audioSource;
    AgentStats agentStats;
    /// <summary>
    /// False during the hit flash, which makes the flash a short window where hits do nothing.
    /// </summary>
    bool canChange = true;

    private void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        agentStats = GetComponent<AgentStats>();
    }

    /// <summary>
    /// Plays a random sound, spawns sparks, shows the damage and adds weapon damage
    /// </summary>
    public void HitCollision(Vector3 contactPosition, int damage)
    {
        if (canChange)
        {
            StartCoroutine(ChangeColor(colorChangeTime));

            ObjectPooler.instance.Spawn("Sparks", contactPosition);
            PlayRandomSound();
            PopUpDamage(damage);

            agentStats.currentHealth -= damage;
            AddWeaponDamage();
        }
    }

    /// <summary>
    /// Gun path: no sparks, damage number or weapon wear.
    /// </summary>
    public void HitShotReceive(int damage)
    {
        if (canChange)
        {
            StartCoroutine(ChangeColor(colorChangeTime));

            PlayRandomSound();

            agentStats.currentHealth -= damage;
        }
    }

    void PopUpDamage(int damage)
    {
        Vector3 position = transform.position;
        // Places the damage number 1.7 units above the agent's origin.
        position.y += 1.7f;

        PopUpManager.instance.AddNotification(position, damage);
    }

    void PlayRandomSound()
    {
        // int Random.Range excludes the maximum; hitsSounds needs at least one clip.
        int index = Random.Range(0, hitsSounds.Length);
        audioSource.PlayOneShot(hitsSounds[index]);
    }

    void AddWeaponDamage()
    {
        PlayerInventoryNavigation iNav = PlayerInventoryNavigation.instance;
        Inventory inventory = Inventory.instance;

        int selectedSlotID = iNav.selectedSlotID;
        Slot selectedSlot = ItemManager.GetInventorySlotFromID(selectedSlotID);

        // Wear per hit is 1 to 3 plus the weapon's extra self-damage truncated to int; e.g. a roll
        // of 2 with 1.6 extra gives 3.
        int damage = Random.Range(1, 4);

        if (selectedSlot.inventoryItem.item.GetType() == typeof(Weapon))
        {
            float exDamage = ((Weapon)selectedSlot.inventoryItem.item).CalculateExtraSelfDamage(damage);
            damage += (int)exDamage;
        }

        // damaged holds remaining durability; at 0 or below the item breaks.
        selectedSlot.inventoryItem.damaged -= damage;

        if (selectedSlot.inventoryItem.damaged <= 0)
        {
            int newSlot = 0;

            // Another weapon slot is selected before the broken one is cleared, so the stance
            // continues; without one, fight mode is left.
            if (ItemManager.GetWeaponSlot(ref newSlot, selectedSlotID))
            {
                iNav.selectedSlotID = newSlot;
            }
            else
            {
                FightMode.instance.DisableFightMode();
            }

            ItemManager.ClearSlot(selectedSlot);

            // Both callbacks fire, so FightMode.RefreshFightMode and other listeners see the slot
            // change.
            inventory.onInventoryChangedCallback.Invoke();
            iNav.onSlotChangedCallback.Invoke();
        }
        else
        {
            inventory.onInventoryChangedCallback.Invoke();
        }
    }

    /// <summary>
    /// Change color on mesh
    /// </summary>
    IEnumerator ChangeColor(float time)
    {
        canChange = false;

        render.material = hitMaterial;

        yield return new WaitForSeconds(time);

        render.material = normalMaterial;

        canChange = true;
    }

    // Called by gun
    void OnParticleCollision(GameObject other)
    {
       AttackInfo atkInfo = other.GetComponent<AttackInfo>();

        if(atkInfo != null)
        {
            // Shots flagged enemyShot have no effect here; particles without AttackInfo are
            // ignored too.
            if(atkInfo.enemyShot)
            {
                return;
            }
            else
            {
                HitShotReceive(atkInfo.damage);
            }
        }
    }
}

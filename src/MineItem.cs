/*
 * Mining runs in two stages driven by the held left mouse button. Interaction checks that the
 * selected slot holds the pickaxe, and WaitCoroutine fills the shared CircleWait ring over 0.4 s.
 * MineCoroutine then locks the player's movement, rotation, slot bar and IK, and counts hits down.
 * A hit comes either from the swing touching the rock on layer 15 or from a swing flagged as
 * missed. At zero hits, Finish reveals destroyedItem, wears the pickaxe and destroys the rock.
 * Letting go at any stage goes through EndInteraction, which undoes every lock.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Rock mined by holding the mouse with a pickaxe selected: a short hold circle, then a set number
/// of hits; it drops random loot and is recorded as destroyed for saves.
/// </summary>
public class MineItem : Interactable, ISave {

    public AudioClip hitSound;
    public int hitsToDestroy;

    public GameObject destroyedItem;

    const int pickaxeID = 1;

    PlayerInventoryNavigation inventoryBar;
    Inventory inventory;
    PlayerIK playerIK;
    PlayerController playerController;
    PlayerAnim playerAnim;

    Animator animator;

    int hits;

    /// <summary>
    /// These player singletons must exist before this Start runs. The Animator is the player's,
    /// because the swing plays on the player.
    /// </summary>
    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        playerIK = PlayerIK.instance;
        playerController = PlayerController.instance;
        playerAnim = PlayerAnim.instance;

        animator = playerController.GetComponent<Animator>();
    }

    public override void Interaction()
    {
        base.Interaction();

        if (CheckTool())
        {
            StartCoroutine(WaitCoroutine(0.4f));
        }
        else
        {
            // Without the pickaxe, CheckTool has already queued its notification, so the
            // interaction is released at once.
            EndInteraction();
        }
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        CircleWait.instance.circleUI.gameObject.SetActive(false);
        playerAnim.Refresh();
        playerController.canMove = true;
        playerController.canRotate = true;
        inventoryBar.canUseSlotBar = true;
        playerIK.activeIK = true;
        // The pickaxe swing uses the chopping animation.
        animator.SetBool("Cut", false);
        InteractionInfo.instance.isDragging = false;
    }

    IEnumerator WaitCoroutine(float time)
    {
        CircleWait circle = CircleWait.instance;
        circle.Show(transform);

        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            // The fill eases with SmoothStep. For the 0.4 s hold, 0.1 s gives t = 0.25 and a fill
            // of 0.25² × (3 − 2 × 0.25) ≈ 0.16, and 0.2 s gives 0.5.
            circle.circleBar.fillAmount = Mathf.SmoothStep(0f, 1f, elapsedTime / time);
            elapsedTime += Time.deltaTime;

            // Letting go before the time is up cancels the hold; nothing is locked yet and no hit
            // is counted.
            if (!Input.GetMouseButton(0))
            {
                EndInteraction();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        circle.circleBar.color = circle.progressColor;
        StartCoroutine(MineCoroutine());
    }

    IEnumerator MineCoroutine()
    {
        // Hits restart from hitsToDestroy on every hold, so a released hold loses its progress. A
        // value of zero or less finishes on the first pass of the loop.
        hits = hitsToDestroy;
        playerController.canMove = false;
        playerController.canRotate = false;
        inventoryBar.canUseSlotBar = false;

        playerIK.activeIK = false;
        animator.SetBool("Cut", true);

        while (Input.GetMouseButton(0))
        {
            // With hitsToDestroy 4 and 3 hits left, the fill is 1 − 3/4 = 0.25.
            CircleWait.instance.circleBar.fillAmount = 1 - (float)hits / (float)hitsToDestroy;

            SetPlayerRotation();

            // A swing that ends without a collision still counts, as with trees.
            if (playerAnim.missedHit)
            {
                playerAnim.missedHit = false;
                AddHit(transform.position + new Vector3(0, 1, 0));
            }

            if (hits <= 0)
            {
                Finish();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        // Releasing the button ends mining with the rock intact.
        EndInteraction();
    }

    void Finish()
    {
        // EndInteraction runs first because Destroy at the end stops this object's coroutines, and
        // nothing afterwards would release the player.
        EndInteraction();

        Vector3 position = transform.position;
        position.y += 1.2f;
        ObjectPooler.instance.Spawn("CircleDustEffect", position);

        if (destroyedItem != null)
        {
            // Unparenting keeps destroyedItem alive when the rock and its children are destroyed.
            destroyedItem.transform.parent = null;
            destroyedItem.SetActive(true);
        }

        // DropRandomLoot drops one LootManager item as soon as it is enabled.
        gameObject.AddComponent<DropRandomLoot>();

        // AddDamage reads the selected slot, so it must run while the pickaxe is still selected.
        AddDamage();
        Save();
        Destroy(gameObject);
    }

    bool CheckTool()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        if (!slot.empty && slot.inventoryItem.item.id == pickaxeID)
        {
            return true;
        }

        Message message = new Message();
        message.text = LanguageManager.GetNotification("Pickaxe Required", 40);
        message.icon = Notification.instance.Pickaxe;
        Notification.instance.messages.Add(message);

        return false;
    }

    void AddDamage()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        // The cast requires the pickaxe's item to be a Weapon. The self-damage is truncated to an
        // int, so 2.7 takes off 2 and a damaged value of 10 becomes 8. Both callbacks need a
        // subscriber, because invoking a null delegate throws.
        Weapon weapon = (Weapon)slot.inventoryItem.item;
        slot.inventoryItem.damaged -= (int)weapon.CalculateSelfDamage(3f);

        if (slot.inventoryItem.damaged <= 0)
        {
            ItemManager.ClearSlot(slot);
            inventory.onInventoryChangedCallback.Invoke();
            inventoryBar.onSlotChangedCallback.Invoke();
        }
        else
        {
            inventory.onInventoryChangedCallback.Invoke();
        }
    }

    void SetPlayerRotation()
    {
        Transform player = playerController.transform;
        Vector3 direction = (transform.position - player.position).normalized;
        // Zeroing y keeps the turn about the vertical axis. A factor of Time.deltaTime × 1.5
        // closes about 2.5% of the remaining angle per frame at 60 fps.
        direction.y = 0;

        player.rotation = Quaternion.Slerp(player.rotation, Quaternion.LookRotation(direction), Time.deltaTime * 1.5f);
    }

    void OnCollisionEnter(Collision collision)
    {
        // A contact counts only while the swing can hit and the other object is on layer 15. The
        // first contact point places the sparks.
        if (playerAnim.canHit && collision.gameObject.layer == 15)
        {
            AddHit(collision.contacts[0].point);
        }
    }

    void AddHit(Vector3 position)
    {
        if (hitSound != null)
        {
            playerController.GetComponent<AudioSource>().PlayOneShot(hitSound);
        }

        ObjectPooler.instance.Spawn("Sparks", position);

        playerAnim.Refresh();
        // hits is not clamped, and MineCoroutine finishes at zero or less.
        hits--;
    }

    public void Save()
    {
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        // Load removes the rock outright, with no loot, effects or new save entry.
        Destroy(gameObject);
    }
}

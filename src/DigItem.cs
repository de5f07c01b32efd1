/*
 * A diggable object worked with a shovel, using the same hold-to-act flow as CutItem. Interaction
 * checks that a Shovel is selected, WaitCoroutine fills the circle for 0.4 s, and DigCoroutine
 * locks the player and counts hits down while the left mouse button is held. A hit is counted each
 * frame PlayerAnim's dig flag is set, spawning dust in front of the player. Collisions on layer 15
 * during the hit window also count, spawning sparks. At zero, Finish shows the optional destroyed
 * object, wears the shovel and records the position in dugTrees, the list CutItem.Load checks
 * before restoring a trunk.
 */
using System.Collections;
using UnityEngine;

public class DigItem : Interactable, ISave {

    public AudioClip hitSound;
    public int hitsToDestroy;

    public GameObject destroyedItem;

    PlayerInventoryNavigation inventoryBar;
    Inventory inventory;
    PlayerIK playerIK;
    PlayerController playerController;
    PlayerAnim playerAnim;

    Animator animator;

    /// <summary>
    /// Hits still needed. The count is reset to hitsToDestroy whenever DigCoroutine starts.
    /// </summary>
    int hits;

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        playerIK = PlayerIK.instance;
        playerController = PlayerController.instance;
        playerAnim = PlayerAnim.instance;

        animator = playerController.GetComponent<Animator>();
    }
    
    #region Interaction Methods

    public override void Interaction()
    {
        base.Interaction();

        if (CheckTool())
        {
            StartCoroutine(WaitCoroutine(0.4f));
        }
        else 
        {
            EndInteraction();
        }
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        HideCirlce();
        playerAnim.Refresh();
        playerController.canMove = true;
        playerController.canRotate = true;
        inventoryBar.canUseSlotBar = true;
        playerIK.activeIK = true;
        animator.SetBool("Dig", false);
        InteractionInfo.instance.isDragging = false;
    }

    IEnumerator DigCoroutine()
    {
        hits = hitsToDestroy;
        playerController.canMove = false;
        playerController.canRotate = false;
        inventoryBar.canUseSlotBar = false;

        playerIK.activeIK = false;
        animator.SetBool("Dig", true);

        // The loop runs once per frame while the button is held. Releasing it ends the interaction
        // and leaves the object in place.
        while (Input.GetMouseButton(0))
        {
            SetBarProgress();

            SetPlayerRotation();

            DigUpdate();

            if (hits <= 0)
            {
                // The dug-trees achievement only counts when the interactable item's id is 25.
                if (interactableItem.id == 25)
                {
                    AchievementsManager.instance.dugTrees++;
                }
                Finish();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        EndInteraction();
        yield return null;
    }

    void Finish()
    {
        EndInteraction();

        // Unlike in CutItem, destroyedItem is optional here.
        if (destroyedItem != null)
        {
            destroyedItem.transform.parent = null;
            destroyedItem.SetActive(true);
        }

        // AddDamage reads the selected slot again, so the shovel must still be selected.
        AddDamage();
        Save();
        Destroy(gameObject);
    }

    bool CheckTool()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        // An empty slot and a wrong tool both queue the "Shovel Required" notification and return
        // false.
        if (slot.empty)
        {
            AddNotification();
            return false;
        }

        if (slot.inventoryItem.item.tag == "Shovel")
        {
            return true;
        }

        AddNotification();

        return false;
    }

    void AddNotification()
    {
        Message message = new Message();

        message.text = LanguageManager.GetNotification("Shovel Required", 2);
        message.icon = Notification.instance.Shovel;

        Notification.instance.messages.Add(message);
    }

    void AddDamage()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        Weapon weapon = (Weapon)  slot.inventoryItem.item;
        // The self-damage is truncated to int, so 2.9 removes 2 points of durability.
        float newDamage = weapon.CalculateSelfDamage(3f);

        slot.inventoryItem.damaged -= (int)newDamage;

        // At zero or below, the slot is cleared and both the inventory and the slot bar are
        // refreshed. Otherwise only the inventory is refreshed.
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
        // The player only turns while movement is locked. The target is flattened to yaw and eased
        // 1.5 × deltaTime of the way each frame.
        if (!PlayerController.instance.canMove)
        {
            Vector3 rotationAxis = (transform.position - PlayerController.instance.gameObject.transform.position).normalized;
            rotationAxis.y = 0;

            Quaternion newRotaiton = Quaternion.LookRotation(rotationAxis);
                
            PlayerController.instance.gameObject.transform.rotation = 
                Quaternion.Slerp(PlayerController.instance.gameObject.transform.rotation, 
                newRotaiton, Time.deltaTime * 1.5f);
        }
    }

    #endregion

    #region Circle Wait

    IEnumerator WaitCoroutine(float time)
    {
        CircleWait circle = CircleWait.instance;
        circle.Show(transform);

        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            float currentProgress = Mathf.SmoothStep(0f, 1f, elapsedTime / time);
            circle.circleBar.fillAmount = currentProgress;
            elapsedTime += Time.deltaTime;

            if (!Input.GetMouseButton(0))
            {
                circle.circleUI.gameObject.SetActive(false);
                EndInteraction();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        circle.circleBar.color = circle.progressColor;
        StartCoroutine(DigCoroutine());
    }

    void SetBarProgress()
    {
        CircleWait circleWait = CircleWait.instance;

        // The float casts keep the division fractional. With 5 hits needed and 2 left, the fill is
        // 1 - 0.4 = 0.6.
        float progress =  (float) hits / (float) hitsToDestroy;
        circleWait.circleBar.fillAmount = 1 - progress;
    }

    void HideCirlce()
    {
        CircleWait.instance.circleUI.gameObject.SetActive(false);
    }

    #endregion

    #region HitStone

    void DigUpdate()
    {
        // Every frame the dig flag is set counts one hit and calls Refresh.
        if (playerAnim.canDig)
        {
            if (hitSound != null)
            {
                playerController.GetComponent<AudioSource>().PlayOneShot(hitSound);
            }

            ObjectPooler.instance.Spawn("DigDust", CalculateDustPos());

            playerAnim.Refresh();
            hits--;
        }
    }

    Vector3 CalculateDustPos()
    {
        // The dust goes half a unit in front of the player and 0.3 up. A player at the origin
        // facing +z gets (0, 0.3, 0.5).
        Vector3 position = playerAnim.transform.position;
        Vector3 forwardPos = playerAnim.transform.forward * 0.5f;
        position.y += 0.3f;
        position += forwardPos;

        return position;
    }

    #endregion

    #region HitRocks

    void OnCollisionEnter(Collision collision)
    {
        // Tool contacts during the hit window also lower the count, with sparks instead of dust.
        if (playerAnim.canHit)
        {
            if (collision.gameObject.layer == 15)
            {
                if (hitSound != null)
                {
                    playerController.GetComponent<AudioSource>().PlayOneShot(hitSound);
                }

                ObjectPooler.instance.Spawn("Sparks", collision.contacts[0].point);

                playerAnim.Refresh();
                hits--;
            }
        }
    }

    #endregion

    #region SaveSystem

    public void Save()
    {
        // The position is stored in dugTrees rather than destroyedItems, so CutItem.IsDug can
        // match it on load.
        SaveSystem.instance.dugTrees.Add(transform.position);
    }

    public void Load()
    {
        Destroy(gameObject);
    }

    #endregion
}

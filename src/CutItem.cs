/*
 * A tree the player fells by holding the left mouse button with an axe selected in the slot bar.
 * Interaction checks the tool and then WaitCoroutine fills a wait circle for 0.4 s. Releasing the
 * button at any point ends the interaction. Otherwise CutCoroutine locks movement, rotation, the
 * slot bar and IK, starts the Cut animation and counts hits down from hitsToDestroy. Hits come
 * from collisions on layer 15 during the animation's hit window and from PlayerAnim's missed-hit
 * flag. At zero, Finish spawns dust, reveals the felled parts, wears the axe, records the position
 * and destroys the tree. EndInteraction releases each lock again.
 */
using System.Collections;
using UnityEngine;

public class CutItem : Interactable, ISave, IDestroyInstant {

    public AudioClip hitSound;
    public int hitsToDestroy;

    public GameObject treeTrunk;

    public GameObject destroyedItem;

    PlayerInventoryNavigation inventoryBar;
    Inventory inventory;
    PlayerIK playerIK;
    PlayerController playerController;
    PlayerAnim playerAnim;

    Animator animator;

    /// <summary>
    /// Hits still needed. The count is reset to hitsToDestroy each time CutCoroutine starts, so an
    /// interrupted cut starts over.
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
        animator.SetBool("Cut", false);
        InteractionInfo.instance.isDragging = false;
    }

    IEnumerator CutCoroutine()
    {
        hits = hitsToDestroy;
        playerController.canMove = false;
        playerController.canRotate = false;
        inventoryBar.canUseSlotBar = false;

        playerIK.activeIK = false;
        animator.SetBool("Cut", true);

        // The loop runs once per frame while the button is held. Letting go leaves the loop and
        // ends the interaction without felling the tree.
        while (Input.GetMouseButton(0))
        {
            SetBarProgress();

            SetPlayerRotation();

            CheckMissedHit();

            // The count is tested after this frame's hits are added, so the last hit finishes the
            // tree in the same frame.
            if (hits <= 0)
            {
                AchievementsManager.instance.cutTrees++;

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
        // EndInteraction runs first so the player is unlocked before this object is destroyed.
        EndInteraction();

        Vector3 position = transform.position;
        position.y += 1.2f;

        ObjectPooler.instance.Spawn("CircleDustEffect", position);

        // The felled piece is detached so that it outlives the Destroy at the end of this method.
        destroyedItem.transform.parent = null;
        destroyedItem.SetActive(true);
        
        if (treeTrunk != null)
        {
            treeTrunk.transform.parent = null;
            treeTrunk.SetActive(true);
        }

        // AddDamage reads the selected slot again, so the axe must still be selected at this
        // point.
        AddDamage();
        Save();
        Destroy(gameObject);
    }

    bool CheckTool()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        // An empty slot and a wrong tool both queue the same "Axe Required" notification and
        // return false.
        if (slot.empty)
        {
            AddNotification();
            return false;
        }

        if (slot.inventoryItem.item.tag == "Axe")
        {
            return true;
        }

        AddNotification();

        return false;
    }

    void AddNotification()
    {
        Message message = new Message();

        message.text = LanguageManager.GetNotification("Axe Required", 1);
        message.icon = Notification.instance.Axe;

        Notification.instance.messages.Add(message);
    }

    void AddDamage()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        Weapon weapon = (Weapon)  slot.inventoryItem.item;
        // The self-damage is cast to int before it is subtracted, so a result of 2.9 wears only 2
        // points.
        float newDamage = weapon.CalculateSelfDamage(3f);

        slot.inventoryItem.damaged -= (int)newDamage;

        // At zero or below, the item is cleared and both the inventory and the slot bar callbacks
        // fire. Otherwise only the inventory callback fires.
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

    void CheckMissedHit()
    {
        // The flag is cleared at once so one missed swing counts one hit, with its effect placed 1
        // unit above the pivot.
        if (playerAnim.missedHit)
        {
            playerAnim.missedHit = false;

            Vector3 position = transform.position + new Vector3(0, 1, 0);

            AddHit(position);
        }
    }

    void SetPlayerRotation()
    {
        // The player only turns while movement is locked, which happens during the cut.
        if (!PlayerController.instance.canMove)
        {
            Vector3 rotationAxis = (transform.position - PlayerController.instance.gameObject.transform.position).normalized;
            // Zeroing y keeps the turn to yaw only, so the player never tilts toward the tree.
            rotationAxis.y = 0;

            Quaternion newRotaiton = Quaternion.LookRotation(rotationAxis);
                
            // Each frame the player turns 1.5 × deltaTime of the way to the target. At 60 fps that
            // is 2.5% of the remaining angle.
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
            // SmoothStep eases the fill. After 0.2 s of 0.4 s the fill is 0.5.
            float currentProgress = Mathf.SmoothStep(0f, 1f, elapsedTime / time);
            circle.circleBar.fillAmount = currentProgress;
            elapsedTime += Time.deltaTime;

            // The button is tested every frame. Releasing it hides the circle and ends the
            // interaction before any cutting starts.
            if (!Input.GetMouseButton(0))
            {
                circle.circleUI.gameObject.SetActive(false);
                EndInteraction();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        // The bar is recoloured once the wait is over. CutCoroutine then reuses the same bar to
        // show hit progress.
        circle.circleBar.color = circle.progressColor;
        StartCoroutine(CutCoroutine());
    }

    void SetBarProgress()
    {
        CircleWait circleWait = CircleWait.instance;

        // The float casts avoid integer division. The fill rises as hits fall: with hitsToDestroy
        // 4 and 1 hit left, the fill is 1 - 1/4 = 0.75.
        float progress =  (float) hits / (float) hitsToDestroy;
        circleWait.circleBar.fillAmount = 1 - progress;
    }

    void HideCirlce()
    {
        CircleWait.instance.circleUI.gameObject.SetActive(false);
    }

    #endregion

    #region HitWood

    void OnCollisionEnter(Collision collision)
    {
        // A contact only counts while PlayerAnim's hit window is open. AddHit calls Refresh after
        // every hit it counts.
        if (playerAnim.canHit)
        {
            if (collision.gameObject.layer == 15)
            {
                // The first contact point places the hit effect.
                AddHit(collision.contacts[0].point);
            }
        }
    }

    void AddHit(Vector3 position)
    {
        if (hitSound != null)
        {
            playerController.GetComponent<AudioSource>().PlayOneShot(hitSound);
        }

        ObjectPooler.instance.Spawn("WoodHit", position);

        playerAnim.Refresh();
        hits--;
    }

    #endregion

    #region Instant

    /// <summary>
    /// Fells the tree at once with no tool, hits or wear; as in Finish, the trunk is optional.
    /// </summary>
    public void InstantDestroy()
    {
        Vector3 position = transform.position;
        position.y += 1.2f;

        ObjectPooler.instance.Spawn("CircleDustEffect", position);

        destroyedItem.transform.parent = null;
        destroyedItem.SetActive(true);
        
        if (treeTrunk != null)
        {
            treeTrunk.transform.parent = null;
            treeTrunk.SetActive(true);
        }

        Save();
        Destroy(gameObject);
    }

    #endregion

    #region SaveSystem

    public void Save()
    {
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        // The tree itself is always removed on load. Its trunk is restored only when no dig was
        // recorded at this position, so a trunk that was dug up stays gone.
        if (treeTrunk != null && !IsDug())
        {
            treeTrunk.transform.parent = null;
            treeTrunk.SetActive(true);
        }

        Destroy(gameObject);
    }

    bool IsDug()
    {
        foreach (Vector3 v in SaveSystem.instance.dugTrees)
        {
            // Positions that DigItem.Save stored in dugTrees are matched against this tree's
            // position with Compare.Vector.
            if (Compare.Vector(v, transform.position))
            {
                return true;
            }
        }

        return false;
    }

    #endregion
}

/*
 * Runs a farm plot that grows one seed into food through a fixed order of states. AddSeed plants
 * the seed model, and StartGrowing waits 10 seconds and then sets needWater. Watering with a
 * bucket (AddWater) or from other code (AutoAddWater) starts Growing. Growing counts timeLeft down
 * once per second and swaps in a scaled food model after the halfway point. When the countdown
 * ends, canTake is set, and the next Interaction gives one food and a random number of seeds, then
 * clears the plot. Save and Load persist the flags, timeLeft and the seed id, and GrowNow jumps
 * straight to the harvestable state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FarmInteraction : Interactable
{
    public Transform growPosition;
    public Item emptyBucket;
    public GameObject waterIcon;

    public AudioClip[] splashSounds;
    public AudioClip plantSound;

    /// <summary>
    /// AddSeed treats a null currentSeed as an empty plot. ClearFarm sets it back to null after
    /// harvest.
    /// </summary>
    public Seed currentSeed;
    /// <summary>
    /// Seconds of growth left. Growing lowers it each second, and Save stores it so Load can resume
    /// from it.
    /// </summary>
    public int timeLeft;

    private GameObject currentPlant;
    private Food currentFood;

    /// <summary>
    /// isActive means a seed is planted. showFood means the food model has replaced the seedling.
    /// canTake means the food is ready. needWater means the plot waits for water before Growing
    /// starts.
    /// </summary>
    private bool isActive;
    private bool showFood;
    private bool canTake;
    private bool needWater;

    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSource;

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();

        // The "still growing" message appears on a planted plot that is neither waiting for water
        // nor ready.
        if (isActive && !needWater && currentSeed != null && !canTake)
        {
            notification.AddNotification(LanguageManager.GetNotification("Still growing", 23), currentSeed.food.icon);
        }

        // AddSeed returns at once if a seed is already planted. The same press can therefore
        // plant, water or harvest, depending on the current flags.
        AddSeed();

        if (needWater)
        {
            AddWater();
        }

        if (!canTake)
        {
            EndInteraction();
            return;
        }

        Item item = currentFood;
        int outAmount = 0;

        // On a full inventory the plot keeps its food and canTake, so the harvest can be tried
        // again.
        if (ItemManager.CanAddItem(inventory.slotsParent, item, 1, out outAmount))
        {
            inventory.AddItemToInventory(item, 1, 100);
            string text = "+1 " + item.GetName();

            notification.AddNotification(text, item.icon);
            // GetSeeds must run before ClearFarm because it reads currentSeed, which ClearFarm
            // sets to null.
            GetSeeds();
            ClearFarm();

            EndInteraction();

        }
        else
        {
            notification.AddNotification(LanguageManager.GetNotification("Full Inventory", 3), currentFood.icon);
            EndInteraction();
        }
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void AddSeed()
    {
        if (currentSeed != null)
        {
            return;
        }

        int slotID = inventoryBar.selectedSlotID;

        if (ItemManager.CheckItemType(slotID, typeof(Seed)))
        {
            Slot slot = ItemManager.GetInventorySlotFromID(slotID);
            ItemManager.TakeOneFromSlot(slot);
            currentSeed = (Seed)slot.inventoryItem.item;

            string text = "-1 " + currentSeed.GetName();
            notification.AddNotification(text, currentSeed.icon);
            if (plantSound != null)
            {
                audioSource.PlayOneShot(plantSound, 0.75f);
            }

            ShowParticle();
            GrowStart(currentSeed.prefab);

        }

        // The inventory callbacks fire even when no seed was taken.
        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }

    void ShowParticle()
    {
        Vector3 pos = growPosition.position;
        // The poof effect spawns 0.25 units above the grow point.
        pos.y += 0.25f;

        ObjectPooler.instance.Spawn("Poof", pos);
    }

    void GrowStart(GameObject prefab)
    {
        isActive = true;
        showFood = false;
        canTake = false;

        // Parenting with worldPositionStays true keeps the plant's spawn position and random yaw
        // under the plot.
        currentPlant = Instantiate(prefab, growPosition.position, RandomRotation());
        currentPlant.transform.SetParent(this.transform, true);
        StartCoroutine(StartGrowing());
    }

    IEnumerator StartGrowing()
    {
        // After 10 seconds the plot waits for water. No growth time passes until AddWater or
        // AutoAddWater runs.
        yield return new WaitForSeconds(10);
        waterIcon.SetActive(true);
        needWater = true;
    }

    void AddWater()
    {
        // Only a selected item tagged WaterBucket is accepted. It becomes emptyBucket in place
        // rather than leaving the slot.
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
        if (slot.empty)
        {
            return;
        }
        if (slot.inventoryItem.item.tag != "WaterBucket")
        {
            return;
        }

        string text = "-1 " + slot.inventoryItem.item.GetName();
        notification.AddNotification(text, slot.inventoryItem.item.icon);

        slot.inventoryItem.item = emptyBucket;
        needWater = false;
        waterIcon.SetActive(false);
        // Growing starts from the seed's full growingTime.
        StartCoroutine(Growing(currentSeed.growingTime));

        int rand = Random.Range(0, splashSounds.Length);
        audioSource.PlayOneShot(splashSounds[rand]);

        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }

    /// <summary>
    /// Waters the plot without a bucket. It returns true only when the plot was waiting for water,
    /// so the caller can tell whether anything happened.
    /// </summary>
    public bool AutoAddWater()
    {
        if (!needWater)
        {
            return false;
        }

        needWater = false;
        waterIcon.SetActive(false);
        StartCoroutine(Growing(currentSeed.growingTime));

        return true;

    }

    IEnumerator Growing(int time)
    {
        // For example, with growingTime 10, timeLeft goes 9, 8, … 0 over ten seconds, calling
        // PlantVisualization at each step. At 0 the seed's food becomes the harvest.
        timeLeft = time;

        while (timeLeft > 0)
        {
            yield return new WaitForSeconds(1);
            timeLeft--;
            PlantVisualization(currentSeed.growingTime, timeLeft);

        }

        currentFood = currentSeed.food;
        canTake = true;

    }

    void PlantVisualization(float time, float timeleft)
    {
        // scale is the grown fraction. With a total of 10 and 4 seconds left it is 1 - 0.4 = 0.6,
        // which is above 0.5, so the food model shows at size 0.6. With 5 left it is exactly 0.5,
        // and nothing changes.
        float scale = 1 - ((float)timeLeft / time);
        if (scale > 0.5f)
        {
            ShowFood(currentSeed.food.prefab, scale);
        }
    }

    void ShowFood(GameObject prefab, float scale)
    {
        // The first call replaces the seedling with the food prefab. Later calls only rescale the
        // food model.
        if (showFood)
        {
            currentPlant.transform.localScale = Vector3.one * scale;
            return;
        }

        Destroy(currentPlant);
        currentPlant = Instantiate(prefab, growPosition.position, RandomRotation());
        currentPlant.transform.SetParent(this.transform, true);
        currentPlant.transform.localScale = Vector3.one * scale;
        showFood = true;
    }

    void GetSeeds()
    {
        Item item = currentSeed;
        // With int bounds this gives 0, 1 or 2 seeds. At 0 the method returns without a
        // notification.
        int seedAmount = Random.Range(0, 3);
        if (seedAmount == 0)
        {
            return;
        }

        int outAmount = 0;
        if (ItemManager.CanAddItem(inventory.slotsParent, item, seedAmount, out outAmount))
        {
            string text = "+" + seedAmount + " " + item.GetName();
            notification.AddNotification(text, item.icon);
            inventory.AddItemToInventory(item, seedAmount, 100);
        }
        else
        {
            // When the seeds do not all fit, the code adds outAmount to the inventory and drops
            // the rest at the drop point. For example, 2 seeds with outAmount 1 drop 1 as a
            // bubble.
            if (outAmount > 0)
            {
                seedAmount -= outAmount;
                string text = "+" + outAmount + " " + item.GetName();
                notification.AddNotification(text, item.icon);
                inventory.AddItemToInventory(item, outAmount, 100);
            }

            if (seedAmount > 0)
            {
                Vector3 pos = Inventory.instance.dropItemPosition.position;
                DropManager.instance.DropBubble(item, seedAmount, pos);
            }
        }
    }

    /// <summary>
    /// Returns the plot to empty. timeLeft keeps its last value.
    /// </summary>
    void ClearFarm()
    {
        currentSeed = null;
        isActive = false;
        showFood = false;
        canTake = false;
        Destroy(currentPlant);
    }


    Quaternion RandomRotation()
    {
        float random = Random.Range(0, 360);
        return Quaternion.Euler(new Vector3(0, random, 0));
    }

    // Save
    public FarmData Save()
    {
        FarmData farmData = new FarmData();
        // A plot is identified by its sibling index under its parent, so loading depends on the
        // plots keeping the same order.
        farmData.indexID = this.transform.GetSiblingIndex();  // idx w scenie
        farmData.isActive = isActive;
        farmData.timeLeft = timeLeft;
        farmData.canTake = canTake;
        farmData.needWater = needWater;
        // seedID is written only for a planted plot. Load ignores it when isActive is false.
        if (currentSeed != null)
        {
            farmData.seedID = currentSeed.id;
        }

        return farmData;
    }

    // Load
    public void Load(FarmData data)
    {
        // An inactive saved plot leaves the fresh plot untouched.
        if (!data.isActive)
        {
            return;
        }

        isActive = data.isActive;
        timeLeft = data.timeLeft;
        canTake = data.canTake;
        needWater = data.needWater;
        currentSeed = (Seed)SaveSystem.instance.allItems.FirstOrDefault(x => x.id == data.seedID);
        currentFood = currentSeed.food;

        // Restoring follows the state order. Ready food shows at full scale. A plot waiting for
        // water gets the seedling and the water icon. timeLeft 0 restarts from planting with the
        // 10-second wait. Anything else resumes Growing from the saved timeLeft.
        if (canTake)
        {
            ShowFood(currentFood.prefab, 1);
            return;
        }

        if (needWater)
        {
            currentPlant = Instantiate(currentSeed.prefab, growPosition.position, RandomRotation());
            currentPlant.transform.SetParent(this.transform, true);
            waterIcon.SetActive(true);
            return;
        }

        if (timeLeft == 0)
        {
            GrowStart(currentSeed.prefab);
            return;
        }

        currentPlant = Instantiate(currentSeed.prefab, growPosition.position, RandomRotation());
        currentPlant.transform.SetParent(this.transform, true);
        StartCoroutine(Growing(timeLeft));
    }

    public void GrowNow()
    {
        // Does nothing on an empty or already harvestable plot.
        if (!isActive || canTake)
        {
            return;
        }

        // StopAllCoroutines cancels StartGrowing and Growing, so neither can later overwrite the
        // flags set here.
        StopAllCoroutines();

        needWater = false;
        canTake = true;
        timeLeft = 0;
        waterIcon.SetActive(false);


        // The plant, seedling or food, is destroyed first and showFood is cleared, so ShowFood
        // creates the food model instead of only scaling the destroyed one.
        if (currentPlant != null)
        {
            Destroy(currentPlant);
        }
        showFood = false;

        currentFood = currentSeed.food;
        ShowFood(currentFood.prefab, 1);
    }

}

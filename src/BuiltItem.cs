/*
 * Tracks the health of a placed object and tears it down when health falls to zero or the object
 * is demolished. Teardown spawns dust, removes non-wall items standing on a floor piece, and
 * detaches a wall's column points before refreshing the remaining ones. It also removes energy
 * connections and drops the recipe's materials, plus any container contents, as pooled pickups
 * before destroying the GameObject. Damage comes from enemy particle hits.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuiltItem : MonoBehaviour
{
    public AudioClip destroySound;

    private CraftingItem _craftingItem;
    public CraftingItem craftingItem
    {
        get
        {
            return _craftingItem;
        }
        set
        {
            // Assigning a recipe resets health to its maxHealth. Health starts at 0, so this first
            // assignment can never trigger destruction.
            _craftingItem = value;
            currentHealth = craftingItem.maxHealth;
        }
    }

    private int _currentHealth;
    public int currentHealth
    {
        get
        {
            return _currentHealth;
        }
        // Reaching 0 or less destroys the object right away from within the setter, once: hits
        // that land before the deferred removal find it at 0 already.
        set
        {
            bool wasAlive = _currentHealth > 0;
            _currentHealth = value;

            if (wasAlive && _currentHealth <= 0)
            {
                Destroy();
            }
        }
    }

    public int itemIndex;

    public void Refresh()
    {
        // Refresh restores full health, and does nothing until a recipe has been assigned.
        if (craftingItem == null)
        {
            return;
        }

        currentHealth = craftingItem.maxHealth;
    }

    /// <summary>
    /// Runs the same teardown as Destroy, and also plays destroySound.
    /// </summary>
    public void DestroyBuilding()
    {
        Vector3 pos = transform.position;
        pos.y += 1.2f;
        ObjectPooler.instance.Spawn("CircleDustEffect", pos);

        PlaySound();
        RefreshFloor();
        RefreshItems();
        RemoveConnectionLines();
        DropItems();
        Destroy(gameObject);
    }

    public void Destroy()
    {
        //circle dust effect
        Vector3 pos = transform.position;
        pos.y += 1.2f;
        ObjectPooler.instance.Spawn("CircleDustEffect", pos);
        
        RefreshFloor();
        RefreshItems();
        RemoveConnectionLines();
        DropItems();
        // Destroy() takes no arguments, so this call resolves to Unity's Object.Destroy, which
        // removes the GameObject at the end of the frame.
        Destroy(gameObject);
    }

    private void PlaySound()
    {
        if (destroySound == null)
        {
            return;
        }

        PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(destroySound);
    }

    /// <summary>
    /// Runs only on layer 13. It checks a sphere of radius 0.8, centered 0.5 above the object, on
    /// layer 12, and destroys every BuiltItem found there whose category is not Walls. Those items
    /// run their own teardown, so the removal can cascade.
    /// </summary>
    private void RefreshFloor()
    {
        if (gameObject.layer != 13)
        {
            return;
        }

        Vector3 pos = transform.position;
        pos.y += 0.5f;
        float radius = .8f;
        int layerMask = 1 << 12;

        Collider[] hitColliders = Physics.OverlapSphere(pos, radius, layerMask);
        foreach (Collider col in hitColliders)
        {
            if (col.gameObject.HasComponent<BuiltItem>())
            {
                BuiltItem item = col.gameObject.GetComponent<BuiltItem>();
                if (item.craftingItem.category != CraftingCategory.Walls)
                {
                    item.Destroy();
                }
            }
        }
    }

    public void RefreshItems()
    {
        // Runs only for objects tagged Wall. First, each of this wall's ColumnPoints is removed
        // from its neighbours' collider lists. Then every active object tagged ColumnPoint is
        // refreshed.
        if (!gameObject.CompareTag("Wall"))
        {
            return;
        }

        ColumnPoint[] points = GetComponentsInChildren<ColumnPoint>();
        foreach (ColumnPoint point in points)
        {
            RemoveBuildingPointsColliders(point);
        }

        GameObject[] columnPoints = GameObject.FindGameObjectsWithTag("ColumnPoint");
        foreach (GameObject obj in columnPoints)
        {
            obj.GetComponent<ColumnPoint>().Refresh();
        }
    }

    private void RemoveBuildingPointsColliders(ColumnPoint point)
    {
        Collider collider = point.GetComponent<Collider>();
        foreach (Collider col in point.colliders)
        {
            col.GetComponent<ColumnPoint>().colliders.Remove(collider);
        }
    }

    private void RemoveConnectionLines()
    {
        if (!gameObject.HasComponent<EnergyItem>())
        {
            return;
        }

        ConnectionMap.instance.RemoveConnection(gameObject);
    }

    private void DropItems()
    {
        if (craftingItem == null)
        {
            return;
        }

        RequiredItems[] items = craftingItem.requiredItems;
        Vector3 pos = transform.position;
        pos.y += 1;

        // The nth required item uses the nth offset: the first goes 0.4 left on x, the second 0.4
        // right, and the third 0.8 forward on z.
        Vector3[] posOffset = new Vector3[]
        {
            new Vector3{ x = -0.4f, y = 0f, z = 0f}, new Vector3{ x = 0.4f, y = 0f, z = 0f}, new Vector3{ x = 0f, y = 0f, z = 0.8f}
        };

        int i = 0;
        foreach (RequiredItems requiredItem in items)
        {
            Vector3 position = pos + posOffset[i];
            GameObject drop = ObjectPooler.instance.SpawnPermanent("DropCrafting", position, Quaternion.identity);

            //deactivate drop before updating item to not call OnEnable
            drop.SetActive(false);

            TakeItem takeItem = drop.transform.GetChild(0).GetComponent<TakeItem>();
            takeItem.itemPackage.item = requiredItem.item;
            takeItem.itemPackage.amount = requiredItem.amount;
            // Each drop refunds the full required amount with damaged set to 100.
            takeItem.itemPackage.damaged = 100;

            if (requiredItem.item.sprite != null)
            {
                takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = requiredItem.item.sprite;
            }

            drop.SetActive(true);
            i++;
        }

        if (gameObject.HasComponent<CustomItemContainer>())
        {
            DropChestItems();
        }
    }

    private void DropChestItems()
    {
        if (craftingItem == null)
        {
            return;
        }

        //container items
        Vector3 pos = transform.position;
        pos.y += 1.5f;
        CustomItemContainer container = GetComponent<CustomItemContainer>();

        // The drops spread outward in a spiral. The radius is 2 times the square root of i / (len
        // - 1), and the angle advances by a fixed step per item. For len = 3, the radii are 0,
        // about 1.41 and 2.
        int len = container.items.Count;

        for (int i = 0; i < len; i++)
        {

            float delta = i / ((float)len - 1);
            float radius = Mathf.Pow(delta, 0.5f) * 2;
            float theta = i * 3.883216f;

            float x = radius * Mathf.Cos(theta);
            float z = radius * Mathf.Sin(theta);

            // When len is 1, delta is 0 / 0 = NaN, so the single drop is placed at the center.
            if (float.IsNaN(x)) x = 0f;
            if (float.IsNaN(z)) z = 0f;

            Vector3 offset = new Vector3(x, 0f, z);

            Vector3 position = offset + pos;
            GameObject drop = ObjectPooler.instance.SpawnPermanent("DropCrafting", position, Quaternion.identity);

            //deactivate drop before updating item to not call OnEnable
            drop.SetActive(false);

            TakeItem takeItem = drop.transform.GetChild(0).GetComponent<TakeItem>();
            takeItem.itemPackage.item = container.items[i].item;
            takeItem.itemPackage.amount = container.items[i].amount;
            takeItem.itemPackage.damaged = container.items[i].damaged;

            if (container.items[i].item.sprite != null)
            {
                takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = container.items[i].item.sprite;
            }

            drop.SetActive(true);
        }
    }

    private void OnParticleCollision(GameObject other)
    {
        AttackInfo atkInfo = other.GetComponent<AttackInfo>();
        if (atkInfo != null)
        {
            // Only particles whose AttackInfo has enemyShot set deal damage. Other particles, and
            // those without AttackInfo, are ignored.
            if (!atkInfo.enemyShot)
            {
                return;
            }

            currentHealth -= atkInfo.damage;
        }
    }
}

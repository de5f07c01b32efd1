/*
 * Drops one random loot item just above itself the first time it is enabled, then removes this
 * component so later enables drop nothing.
 */
using UnityEngine;

public class DropRandomLoot : MonoBehaviour {

    void OnEnable()
    {
        DropLoot();
        // Only this component is destroyed. The GameObject stays.
        Destroy(this);
    }

    void DropLoot()
    {
        Item randomItem = LootManager.instance.GetRandomItem();

        Vector3 newPosition = transform.position;
        // The drop spawns one unit above the pivot, lower than CrushItem's 1.5.
        newPosition.y++;

        GameObject createdDrop = ObjectPooler.instance.SpawnPermanent("DropCrafting", newPosition, Quaternion.identity);
        createdDrop.SetActive(false);

        TakeItem takeItem = createdDrop.transform.GetChild(0).GetComponent<TakeItem>();

        takeItem.itemPackage.item = randomItem;
        takeItem.itemPackage.amount = 1;
        takeItem.itemPackage.damaged = 100;

        if (randomItem.sprite != null)
        {
            takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = randomItem.sprite;
        }

        createdDrop.SetActive(true);
    }
}

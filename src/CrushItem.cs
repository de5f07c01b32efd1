/*
 * A breakable object that is smashed when a collider on layer 15 enters its trigger while
 * FightMode allows hits. Crush plays the hit sound on the player's AudioSource, spawns a pooled
 * hit effect, drops one random loot item, records its position in destroyedItems and destroys
 * itself. Load only destroys the object.
 */
using UnityEngine;

public class CrushItem : MonoBehaviour, ISave {

    public AudioClip hitSound;

    public GameObject dropParticle;

    FightMode fightMode;
    AudioSource audioSource;

    void Start()
    {
        fightMode = FightMode.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    #region Hit

    void Crush()
    {
        if (hitSound != null)
        {
            audioSource.PlayOneShot(hitSound);
        }

        Vector3 crushPosition = transform.position;
        // The effect is raised 1.2 above the pivot, so an object at y 0 gets its dust at y 1.2.
        crushPosition.y += 1.2f;

        ObjectPooler.instance.Spawn("WoodHit", crushPosition);

        DropLoot();
        // Save has to run before Destroy, while transform.position can still be read.
        Save();
        Destroy(gameObject);
    }

    void DropLoot()
    {
        Item randomItem = LootManager.instance.GetRandomItem();

        Vector3 newPosition = transform.position;
        newPosition.y += 1.5f;

        GameObject createdDrop = ObjectPooler.instance.SpawnPermanent("DropCrafting", newPosition, Quaternion.identity);
        // The pooled drop stays inactive while its item, amount and sprite are set, so anything
        // that runs when it is enabled sees the new values.
        createdDrop.SetActive(false);

        // The drop's first child must hold TakeItem, and that child's first grandchild must hold
        // the SpriteRenderer.
        TakeItem takeItem = createdDrop.transform.GetChild(0).GetComponent<TakeItem>();

        takeItem.itemPackage.item = randomItem;
        takeItem.itemPackage.amount = 1;
        takeItem.itemPackage.damaged = 100;

        if (randomItem.sprite != null)
        {
            takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = randomItem.sprite;
        }

        createdDrop.SetActive(true);

        if (dropParticle != null)
        {
            // The particle is unparented before it is shown so that it stays in the scene after
            // this object is destroyed.
            dropParticle.transform.parent = null;
            dropParticle.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 15 && fightMode.canHit)
        {
            Crush();
        }
    }

    #endregion

    #region SaveSystem

    public void Save()
    {
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        Destroy(gameObject);
    }

    #endregion
}

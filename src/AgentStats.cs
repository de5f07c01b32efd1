/*
 * Tracks an enemy's health; any write through currentHealth that leaves it at zero or below runs
 * Die, which spawns a pooled dust effect one unit above the body, releases the loot, leaves the
 * chase list and destroys the enemy.
 */
using UnityEngine;

public class AgentStats : MonoBehaviour
{
    public int maxHealth;
    public GameObject dropItems;
    private int _currentHealth;

    public int currentHealth
    {
        get { return _currentHealth; }
        set
        {
            _currentHealth = value;
            if (_currentHealth <= 0)
            {
                Die();
            }
        }
    }

    void Start()
    {
        // Sets the field rather than the property, so a maxHealth of 0 does not trigger Die at
        // spawn.
        _currentHealth = maxHealth;
    }

    private void DropLoot()
    {
        GetComponent<Collider>().enabled = false;
        // Unparenting lets the loot outlive Destroy, which also removes children.
        dropItems.transform.parent = null;
        dropItems.SetActive(true);
    }

    private void Die()
    {
        Vector3 effectPos = transform.position;
        effectPos.y += 1;
        ObjectPooler.instance.Spawn("CircleDustEffect", effectPos);
        if (dropItems != null)
        {
            DropLoot();
        }
        // A dead enemy chases no more: it leaves the list that parks the chasers and holds autosaves.
        SpawnerManager.instance.chasingEnemies.Remove(gameObject);
        Destroy(gameObject);
    }
}

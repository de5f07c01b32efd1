/*
 * Handles particle hits on the shield: only enemy shots count, and a coin flip either blocks the
 * shot with a localized "Blocked!" popup or lets a reduced share through as damage, shown 2.2
 * units above the player.
 */
using System;
using UnityEngine;

public class PlayerShield : MonoBehaviour
{
    private PlayerStats stats;
    private void Start()
    {
        stats = PlayerStats.instance;
    }

    private void OnParticleCollision(GameObject other)
    {
        AttackInfo attack = other.GetComponent<AttackInfo>();
        bool takeDamage = UnityEngine.Random.value > 0.5f;
       
        if (attack == null) return;
        if (!attack.enemyShot) return;

        if (takeDamage)
        {
            // Defense acts as a percentage: at defense 40 the factor is 0.6, so a 100-damage shot
            // deals (int)(100 × 0.25 × 0.6) = 15.
            float armorFactor = 1f - PlayerArmor.instance.defense / 100f;
            int dmg = (int)(attack.damage * 0.25f * armorFactor);
            stats.currentHealth -= dmg;
            Vector3 pos = PlayerController.instance.transform.position;
            pos.y += 2.2f;
            PopUpManager.instance.AddNotification(pos, dmg);
        }
        else
        {
            Vector3 pos = PlayerController.instance.transform.position;
            pos.y += 2.2f;
            string notification = LanguageManager.GetNotification("Blocked!", 34);
            PopUpManager.instance.AddNotification(pos, notification);
        }
    }
}

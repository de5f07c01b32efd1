/*
 * Turns weapon collisions into melee hits. When FightMode's hit window is open and the other
 * object is on layer 10, it closes the window and passes the first contact point and the equipped
 * weapon's damage to that object's HitDetector.
 */
using UnityEngine;

public class WeaponDetector : MonoBehaviour
{
    FightMode fightMode;
    EquipItem playerEquipment;

    private void Start()
    {
        fightMode = FightMode.instance;
        playerEquipment = EquipItem.instance;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(fightMode == null) { return; }

        if (fightMode.canHit && collision.gameObject.layer == 10)
        {
            // Closed before looking for a HitDetector, so a layer-10 object without one still uses
            // up the swing.
            fightMode.canHit = false;

            HitDetector detector = collision.gameObject.GetComponent<HitDetector>();
            
            if(detector == null) { return; }

            detector.HitCollision(collision.contacts[0].point, GetDamage());
        }
    }

    int GetDamage()
    {
        // The cast requires the equipped item to be a Weapon.
        Weapon weapon = (Weapon)playerEquipment.currentItem;
        return weapon.damage;
    }
}

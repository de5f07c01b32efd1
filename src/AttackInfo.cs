/*
 * Damage carrier filled at Start by both wheel fight scripts.
 */
using UnityEngine;

public class AttackInfo : MonoBehaviour
{
    [HideInInspector] public int damage;
    public bool enemyShot = true;
}

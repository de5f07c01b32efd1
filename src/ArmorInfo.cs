/*
 * Holds the armor currently associated with this object, assigned from outside.
 */
using UnityEngine;

public class ArmorInfo : MonoBehaviour
{
    public Armor currentArmor;
}

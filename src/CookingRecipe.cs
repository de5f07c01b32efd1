/*
 * Asset pairing a finished meal with the foods needed to cook it.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="New Recipe", menuName ="Cooking/Recipe")]
public class CookingRecipe : ScriptableObject
{
    public Food readyFood;

    [Space(10)]
    public Food[] requiredFood;
}

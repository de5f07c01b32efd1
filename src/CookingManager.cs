/*
 * Chooses the meal made from a list of cooked ingredients. The first recipe that covers every
 * ingredient wins; if none does, a default small, medium or large meal is picked by the summed
 * food points.
 */
using System.Collections.Generic;
using UnityEngine;

public class CookingManager : MonoBehaviour
{
    [Header("Default Meals")]
    public Food small;
    public Food medium;
    public Food large;

    [Header("Cooking Recipes")]
    public CookingRecipe[] cookingRecipes;

    public static CookingManager instance;

    private void Awake()
    {
        instance = this;
    }

    public Food GetFood(List<InventoryItem> items)
    {
        CookingRecipe finalRecipe = CheckRecipes(items);

        if (finalRecipe != null)
            return finalRecipe.readyFood;

        return SelectDefaultFood(items);
    }

    private CookingRecipe CheckRecipes(List<InventoryItem> items)
    {
        foreach (CookingRecipe i in cookingRecipes)
        {
            // A recipe matches when each given item's id is in its requiredFood. Extra required
            // foods are not checked, and an empty list matches the first recipe.
            bool hasRecipe = true;

            foreach (InventoryItem j in items)
            {
                if (!CheckItem(j.item, i))
                {
                    hasRecipe = false;
                    break;
                }
            }

            if (hasRecipe)
                return i;
        }
        return null;
    }

    private bool CheckItem(Item currentItem, CookingRecipe recipe)
    {
        foreach (Item i in recipe.requiredFood)
        {
            if (currentItem.id == i.id)
                return true;
        }
        return false;
    }

    private Food SelectDefaultFood(List<InventoryItem> items)
    {
        int foodPoints = 0;

        foreach(InventoryItem i in items)
        {
            Food food = (Food)i.item;
            foodPoints += food.foodPoints;
        }

        // Up to 15 points gives small, 16 to 25 gives medium, and anything above gives large. For
        // example, 10 + 8 = 18 gives medium.
        if (foodPoints <= 15)
            return small;
        if (foodPoints <= 25)
            return medium;
        return large;
    }
}

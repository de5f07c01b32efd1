using UnityEngine;
using Rewired;

// Gestiona el menu de los distintos tipos de recetas de crafteo

[System.Serializable]
public class RecipeSubmenu
{
    public RecipeCategory category;
    public GameObject menu;
}

public class RecipeMenu : MonoBehaviour
{
    public RecipeSubmenu[] submenus;

    public static RecipeMenu instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Every submenu is hidden first, so at most one stays visible afterwards.
    /// </summary>
    private void HideAll()
    {
        foreach(RecipeSubmenu submenu in submenus)
        {
            submenu.menu.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the first submenu whose category matches; if none matches, all stay hidden.
    /// </summary>
    public void ShowMenu(RecipeCategory category)
    {
        HideAll();

        foreach(RecipeSubmenu submenu in submenus)
        {
            if(submenu.category == category)
            {
                submenu.menu.SetActive(true);
                return;
            }
        }
    }
}

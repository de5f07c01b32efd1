/*
 * Runs the new-game screen. Opening or leaving the character window shows a fade and swaps panels
 * 0.5 s later. PlayButton stores the difficulty, the lock flag and the player name in
 * GameplayManager, then asks MenuManager to start a game with no save.
 */
using UnityEngine;
using TMPro;

public class MenuNewGame : MonoBehaviour {

    [Header("Settings")]
    public TMP_InputField playerNameText;

    [Header("Effects")]
    public GameObject fadeEffect;

    [Header("GUI elements")]
    public GameObject characterWindow;
    public GameObject[] unactiveAll;

    void Start() 
    {
        
    }

    #region Window Menus

    public void ShowCharacterMenu()
    {
        fadeEffect.SetActive(true);
        // Invoke finds the method by its name string, which must match UnactiveArray. The 0.5 s
        // delay lets the fade cover the swap.
        Invoke("UnactiveArray", 0.5f);
    }

    public void BackCharacterMenu()
    {
        fadeEffect.SetActive(true);
        Invoke("ActiveArray", 0.5f);
    }

    #endregion

    #region PlayGame

    public void PlayButton()
    {
        fadeEffect.SetActive(true);

        // The values are stored before the delayed PlayGame, so GameplayManager holds them when
        // loading starts.
        SetNewGame();
        Invoke("PlayGame", 0.5f);
    }

    string GetPlayerName()
    {
        if (string.IsNullOrEmpty(playerNameText.text))
        {
            // An empty name field falls back to "ScrapGuy".
            return "ScrapGuy";
        }

        return playerNameText.text;
    }

    void ActiveArray()
    {
        foreach (GameObject go in unactiveAll)
        {
            go.SetActive(true);
        }

        characterWindow.SetActive(false);
    }

    void UnactiveArray()
    {
        foreach (GameObject go in unactiveAll)
        {
            go.SetActive(false);
        }

        characterWindow.SetActive(true);
    }

    void SetNewGame()
    {
        GameplayManager.currentDifficultyLevel = MenuDifficultyLevel.instance.currentDifficultyLevel;
        GameplayManager.isLocked = MenuDifficultyLevel.instance.difficultyLocked;
        GameplayManager.playerName = GetPlayerName();
    }

    void PlayGame()
    {
        // The panels are restored before MenuManager hides the main UI for loading.
        ActiveArray();

        MenuManager.instance.LoadNewGame();
    }

    #endregion
}

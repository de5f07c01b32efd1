/*
 * Loads the Main scene in the background while filling a progress bar and percentage text. Once
 * loading is complete, it shows a fade and activates the scene after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class LoadSceneManager : MonoBehaviour
{
    public Image progressBar;
    public TextMeshProUGUI progressText;

    public GameObject fadeEffect;

    void Start()
    {
        // WaitForSeconds uses scaled time, so a zero time scale left by a paused scene would stall
        // the coroutine.
        Time.timeScale = 1f;
        LoadGame();
    }

    public void LoadGame()
    {
        StartCoroutine(LoadAsync());
    }

    IEnumerator LoadAsync()
    {
        yield return new WaitForSeconds(1.2f);

        AsyncOperation operation = SceneManager.LoadSceneAsync("Main");
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            // With activation held back, progress stops at 0.9, so dividing by 0.9 maps it to 0–1;
            // for example, 0.45 shows 50%.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);

            progressBar.fillAmount = progress;
            int value = (int)(progress * 100);
            progressText.text = value + "%";

            // isDone never becomes true while activation is off, so reaching 100% is what ends the
            // loop.
            if (value == 100) break;

            yield return new WaitForEndOfFrame();
        }

        fadeEffect.SetActive(true);
        yield return new WaitForSeconds(1.2f);

        operation.allowSceneActivation = true;
    }
}

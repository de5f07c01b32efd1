/*
 * Loads the Main scene in the background while showing percent progress, then shows a fade and
 * activates the scene 1.2 s later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using TMPro;

public class MenuLoad : MonoBehaviour {

    public Image progressBar;
    public TextMeshProUGUI progressText;

    public GameObject fadeEffect;

    void Start()
    {
        // The time scale is reset because the WaitForSeconds in LoadAsync runs on scaled time.
        Time.timeScale = 1;
    }

    public void LoadGame() 
    {
        StartCoroutine(LoadAsync());
    }

    IEnumerator LoadAsync()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("Main");
        
        // While activation is held back, progress stops at 0.9, so it is divided by 0.9: a raw
        // 0.45 shows 50%.
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            float progress = Mathf.Clamp01(operation.progress / 0.9f);

            progressBar.fillAmount = progress;

            int progressInformation = (int)(progress * 100);

            progressText.text = progressInformation + "%";

            // isDone stays false until activation, so reaching 100% breaks out of the loop
            // instead.
            if (progressInformation == 100)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        fadeEffect.SetActive(true);

        yield return new WaitForSeconds(1.2f);

        operation.allowSceneActivation = true;
    }
}

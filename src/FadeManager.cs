/*
 * Switches fade effect objects on for other scripts through the static instance. Full and quick
 * fades are hidden first, so an effect that is still active is enabled anew, while fade-out and
 * fade-in are only switched on.
 */
using UnityEngine;

public class FadeManager : MonoBehaviour
{
    public static FadeManager instance;

    public GameObject fullFadeEffect;
    public GameObject quickFadeEffect;

    public GameObject fadeOutEffect;
    public GameObject fadeInEffect;

    public GameObject playerGUI;
    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Only the full fade is hidden at start.
        fullFadeEffect.SetActive(false);
    }

    public void ShowFullFade()
    {
        fullFadeEffect.SetActive(false);
        fullFadeEffect.SetActive(true);
    }

    public void ShowQuickFade()
    {
        quickFadeEffect.SetActive(false);
        quickFadeEffect.SetActive(true);
    }

    public void ShowFadeOut()
    {
        fadeOutEffect.SetActive(true);
    }

    public void ShowFadeInEffect()
    {
        fadeInEffect.SetActive(true);
    }
}

/*
 * Closes the current tutorial message once Skip or the left mouse button has been held for
 * closeTime seconds, filling barImage as the hold goes on. The hold starts from a Skip press or a
 * pointer down on this element, and hovering lightens the border. The closing flag lets only one
 * hold coroutine run at a time.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseTutorialWindow : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Color normalColor = new Color(0.75f, 0.75f, 0.75f, 1);
    public Color selectedColor = new Color(0.90f, 0.90f, 0.90f, 1);

    public float closeTime = 0.6f;

    public UnityEngine.UI.Image borderImage;
    public UnityEngine.UI.Image barImage;

    bool closing = false;
    Player player { get { return ReInput.players.GetPlayer(0); } }   // The Rewired Player

    private void Start()
    {
    }

    private void Update()
    {
        if (player.GetButtonDown("Skip"))
        {
            if (closing == false) StartCoroutine(SkipCoroutine());
        }
    }

    IEnumerator SkipCoroutine()
    {
        closing = true;

        barImage.fillAmount = 0f;
        float time = 0f;

        while (player.GetButton("Skip") || Input.GetMouseButton(0))
        {
            // Unscaled time keeps the hold counting when the time scale is 0. With closeTime 0.6,
            // holding for 0.3 seconds fills the bar to 0.5.
            time += Time.unscaledDeltaTime;

            if (time <= closeTime)
            {
                barImage.fillAmount = time / closeTime;

            }
            else
            {
                barImage.fillAmount = 1f;
                closing = false;

                CloseWindow();
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        // Reached only when both inputs are released before closeTime, so the bar is emptied and a
        // new hold can start.
        barImage.fillAmount = 0f;
        closing = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (closing == false)
        {
            StartCoroutine(SkipCoroutine());
        }
    }

    void CloseWindow()
    {
        TutorialManager.instance.CloseMessage();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        borderImage.color = selectedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        borderImage.color = normalColor;
    }
}

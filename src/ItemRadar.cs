/*
 * Shows the item radar while the right mouse button is held. A press starts a half-second fill
 * circle, and show turns on only when the circle completes. While show is on, the manager
 * highlights nearby items every frame. Releasing the button, or holding no button while show is
 * set, cancels the wait, clears the highlights and hides the circle.
 */
using System.Collections;
using UnityEngine;

public class ItemRadar : MonoBehaviour
{
    public bool show;

    Transform player;
    ItemRadarManager radarManager;

    void Start()
    {
        radarManager = ItemRadarManager.instance;
        player = PlayerController.instance.transform;
    }

    void Update()
    {
        if (!CheckActiveOptions.CanUseSpecialItem())
        {
            return;
        }

        if (Input.GetMouseButtonDown(1))
        {
            StartCoroutine(WaitCoroutine(0.5f));
        }

        if (Input.GetMouseButtonUp(1) || (!Input.GetMouseButton(1) && show))
        {
            show = false;
            radarManager.radarParticle.SetActive(false);
            radarManager.EndHighlight();
            StopAllCoroutines();
            CircleWait.instance.circleUI.gameObject.SetActive(false);
        }

        if (show)
        {
            radarManager.radarParticle.SetActive(true);
            radarManager.HighlightInteractable();
        }
    }

    void OnDestroy()
    {
        show = false;
        StopAllCoroutines();
    }

    IEnumerator WaitCoroutine(float time)
    {
        CircleWait circle = CircleWait.instance;
        circle.Show(player);
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            // SmoothStep eases the fill at both ends. At 0.25 s of 0.5 s, the progress is 0.5.
            float progress = Mathf.SmoothStep(0, 1, elapsedTime / time);

            circle.circleBar.fillAmount = progress;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        circle.circleUI.gameObject.SetActive(false);
        show = true;
    }
}

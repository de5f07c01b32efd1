/*
 * Places one shared screen-space ring over a world object. Show empties the bar, resets it to
 * normalColor and starts following a target. LateUpdate then keeps moving the ring to the target's
 * screen point plus offset until the ring is hidden or the target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hold-progress ring drawn over a world target; callers fill circleBar and hide circleUI.
/// </summary>
public class CircleWait : MonoBehaviour
{
    public RectTransform circleUI;
    public Image circleBar;
    public Color normalColor = Color.white;
    public Color progressColor = Color.green;
    public Vector3 offset = new Vector3(0f, 2f, 0f);

    private Transform target;

    /// <summary>
    /// Each Awake overwrites this, so with several instances callers reach the one that woke last.
    /// </summary>
    public static CircleWait instance;

    void Awake()
    {
        instance = this;
    }

    public void Show(Transform target)
    {
        this.target = target;
        circleBar.fillAmount = 0f;
        circleBar.color = normalColor;
        circleUI.gameObject.SetActive(true);
    }

    void LateUpdate()
    {
        if (target == null || !circleUI.gameObject.activeSelf) return;

        circleUI.position = Camera.main.WorldToScreenPoint(target.position + offset);
    }
}

/*
 * Sets how the Canvas Scaler on this object balances width against height from an aspect ratio:
 * the main camera's at Awake, or a value passed to Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatioChanger : MonoBehaviour
{
    CanvasScaler canvasScaler;
    float ratio = 1.5f;

    public static RatioChanger instance;

    private void Awake() {
        instance = this;
        canvasScaler = GetComponent<CanvasScaler>();
        SetCanvasRatio();
    }

    public void Refresh(float ratioValue) {
        canvasScaler = GetComponent<CanvasScaler>();
        SetCanvasRatio(ratioValue);
    }

    private void SetCanvasRatio() {

        ratio = GetRatio();

        // 1.45 is the cutoff: 4:3 (about 1.33) weighs width and height equally, while 16:9 (about
        // 1.78) matches height only.
        if(ratio <= 1.45f) {
            canvasScaler.matchWidthOrHeight = 0.5f;
        } else {
            canvasScaler.matchWidthOrHeight = 1f;
        }
    }

    private void SetCanvasRatio(float ratioValue) {
        if (ratioValue <= 1.45f) {
            canvasScaler.matchWidthOrHeight = 0.5f;
        } else {
            canvasScaler.matchWidthOrHeight = 1f;
        }
    }

    private float GetRatio() {
        return Camera.main.aspect;
    }
}

/*
 * Follows the player from behind at offset distance along the camera's forward axis, smoothing
 * only height, and turns the view in 45-degree steps on Rewired input. A turn runs as a coroutine
 * that moves the compass pointer with the yaw and calls onCameraRotateCallback with true at its
 * start and false at its end, while nextRotation holds back a second turn. CameraLerp cancels any
 * turn and raises the camera in a long coroutine, and lockCamera stops the follow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ThirdPersonCamera : MonoBehaviour
{
    public bool canRotate;
    public bool lockCamera = false;
    /// <summary>
    /// Looks up Rewired player 0 on every access.
    /// </summary>
    Rewired.Player playerRewired => ReInput.players.GetPlayer(0);
    public float cameraAngle = 77f;
    
    [Space(10)]
    public float rotationTime;
    public float offset;
    public float smooth;

    public Transform player;

    [Space(10)]
    public Image compassPointer;

    [Space(10)]
    public Camera interactionCamera;

    private Vector3 playerPosition;
    Vector3 targetPos;
    float smoothY;

    public static ThirdPersonCamera instance;
    public delegate void onCameraRotate(bool value);
    public onCameraRotate onCameraRotateCallback;
    bool nextRotation = true;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        playerPosition = PlayerController.instance.transform.position;
        // Builds run outside the editor start at offset 12, and the V key zoom is off there.
        if (!Application.isEditor)
        {
            offset = 12;
        }
            
    }

    /// <summary>
    /// Runs in LateUpdate so the player's movement for this frame is already applied.
    /// </summary>
    void LateUpdate()
    {
        if (lockCamera)
        {
            return;
        }
        playerPosition = player.position;
        targetPos = playerPosition - transform.forward * offset;
        // x and z snap to the target while y covers a fraction smooth * deltaTime of the gap, e.g.
        // smooth 5 at 0.02 s closes 10% per frame.
        smoothY = Mathf.Lerp(transform.position.y, targetPos.y, smooth * Time.deltaTime);
        targetPos.y = smoothY;
        transform.position = targetPos;
        ChangeRotation();

        if (Input.GetKeyDown(KeyCode.V))
        {
            Zoom();
        }
    }

    void Zoom()
    {
        if (!Application.isEditor)
        {
            return;
        }
        // Cycles 10 to 14, with 14 going back to 10; the clamp handles other values, e.g. 5
        // becomes 6 and then 10, and 13.5 becomes 14.5 and then 14.
        if (offset < 14)
        {
            offset++;
        }
        else
        {
            offset = 10;
        }
        offset = Mathf.Clamp(offset, 10, 14);

    }

    /// <summary>
    /// New input is read only after a running turn has finished and set nextRotation back to true.
    /// </summary>
    void ChangeRotation()
    {
        if (!nextRotation) return;
        RotateInput();
    }

    void RotateInput()
    {
        if (!canRotate) return;
        if (PauseMenu.instance.pause) return;

        // GetButton is true while held, so holding a button starts another 45-degree turn as soon
        // as the last one ends. With both held, right wins.
        if (playerRewired.GetButton("CameraRight"))
            StartCoroutine(RotateToAngle(45f, rotationTime));

        else if (playerRewired.GetButton("CameraLeft"))
            StartCoroutine(RotateToAngle(-45f, rotationTime));

    }

    IEnumerator RotateToAngle(float angle, float time)
    {
        onCameraRotateCallback?.Invoke(true);
        // StartCoroutine runs this up to its first yield at once, so the flag is already false
        // when the next LateUpdate checks it.
        nextRotation = false;
        float elapsedTime = 0;
        float currentAngle = transform.eulerAngles.y;
        // targetAngle may pass 360, e.g. 350 + 45 = 395; SmoothStep still moves through 45
        // degrees, and eulerAngles reads back 35 afterwards.
        float targetAngle = currentAngle + angle;

        while (elapsedTime < time)
        {
            // Pitch is kept from the current transform during the turn and set to cameraAngle only
            // at the end.
            Vector3 euler = new Vector3(transform.eulerAngles.x, Mathf.SmoothStep(currentAngle, targetAngle, (elapsedTime / time)), 0);
            transform.eulerAngles = euler;

            compassPointer.rectTransform.eulerAngles = new Vector3(0, 0, euler.y);
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.eulerAngles = new Vector3(cameraAngle, targetAngle, 0);
        compassPointer.rectTransform.eulerAngles = new Vector3(0, 0, (targetAngle));
        onCameraRotateCallback?.Invoke(false);
        nextRotation = true;
    }

    /// <summary>
    /// Turns at once to angle at pitch cameraAngle and tells listeners no turn is running, without
    /// changing nextRotation.
    /// </summary>
    public void SetRotation(float angle)
    {
        transform.eulerAngles = new Vector3(cameraAngle, angle, 0);
        compassPointer.rectTransform.eulerAngles = new Vector3(0, 0, (angle));
        onCameraRotateCallback?.Invoke(false);
    }

    public void CameraLerp()
    {
        // Stops every coroutine on this component, including a running turn.
        StopAllCoroutines();
        // A turn stopped here would leave its flag and its listeners waiting.
        nextRotation = true;
        onCameraRotateCallback?.Invoke(false);
        StartCoroutine(CameraLerpCoroutine(30));
    }

    IEnumerator CameraLerpCoroutine(float time)
    {
        float elapsedTime = 0;
        // The move starts 4 units below the current height and ends 6 above it, a 10-unit rise
        // over time seconds; LateUpdate also writes the position each frame unless lockCamera is
        // set.
        float currentHeight = transform.position.y-4f;
        float targetHeight = transform.position.y + 6f;
        while (elapsedTime < time)
        {
            Vector3 position = new Vector3(transform.position.x, Mathf.SmoothStep(currentHeight, targetHeight, (elapsedTime / time)), transform.position.z);
            transform.position = position;
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }
}

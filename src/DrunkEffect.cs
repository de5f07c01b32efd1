/*
 * Counts the player's full turns around the vertical axis. Reaching targetRotations before the
 * wait-second window resets the count plays the "Drunk" animation, with canMove false for animWait
 * realtime seconds, unless fight mode is on. Any outside write to isActive runs StopEffect, which
 * hands control back and clears the counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrunkEffect : MonoBehaviour
{
    public int targetRotations = 9;
    public int wait = 5;
    public float animWait = 5f;

    private bool _isActive = false;

    /// <summary>
    /// Every assignment, true or false, runs StopEffect.
    /// </summary>
    public bool isActive { get { return _isActive; } set { _isActive = value; StopEffect(); } }
    public int rotations;
    float timeElapsed = 0f;

    float total = 0;
    float lastY;
    float angle;

    Animator animator;
    PlayerController playerController;

    bool show;

    public static DrunkEffect instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        playerController = PlayerController.instance;
        lastY = transform.rotation.eulerAngles.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Euler y wraps at 360, so a jump over 180 degrees is treated as a wrap and dropped: from
        // 350 to 10 the raw difference is 340, which counts as 0 for that frame.
        angle = Mathf.Abs(lastY - transform.rotation.eulerAngles.y);
        if (angle > 180)
        {
            angle = 0;
        }
        total += angle;

        // Each 360 degrees gathered adds one rotation; any overshoot is lost when total goes back
        // to 0.
        if (total / 360f >= 1f)
        {
            total = 0;
            rotations++;
        }
        lastY = transform.rotation.eulerAngles.y;

        // show stops the coroutine from starting again on later frames while the count stays at or
        // above the target.
        if (rotations >= targetRotations && !show)
        {
            show = true;
            StartCoroutine(DrunkCoroutine());
        }

        timeElapsed += Time.deltaTime;

        // The window runs on scaled game time, so after wait seconds the count restarts even
        // mid-spin, while total carries over.
        if(timeElapsed >= wait)
        {
            timeElapsed = 0;
            rotations = 0;
        }
    }

    IEnumerator ClearCoroutine()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(wait);
            rotations = 0;
        }
    }

    IEnumerator DrunkCoroutine()
    {
        if (FightMode.instance.isActive)
        {
            rotations = 0;
            show = false;
            yield break;
        }
        // The setter runs StopEffect first, so the lock-out lines below must follow it.
        isActive = true;
        playerController.canMove = false;
        playerController.attack = true;
        animator.SetTrigger("Drunk");
        yield return new WaitForSecondsRealtime(animWait);
        playerController.canMove = true;
        playerController.attack = false;
        rotations = 0;
        show = false;
        // Writes the field, not the property, so StopEffect is not run again.
        _isActive = false;
    }

    void StopEffect()
    {
        StopCoroutine(DrunkCoroutine());
        playerController.canMove = true;
        playerController.attack = false;
        rotations = 0;
        show = false;
    }
}

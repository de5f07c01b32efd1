/*
 * Tracks hit and dig flags: DigEvent and ReadyPosition set canDig and canHit, Refresh clears all
 * three, and EndHit records a miss if canHit is still set when it runs.
 */
using UnityEngine;

public class PlayerAnim : MonoBehaviour
{
    public static PlayerAnim instance;

    public bool canHit;
    public bool canDig;
    public bool missedHit;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }


    void DigEvent()
    {
        canDig = true;
    }

    void ReadyPosition()
    {
        canHit = true;
    }

    public void Refresh()
    {
        canHit = false;
        canDig = false;
        missedHit = false;
    }

    public void EndHit()
    {
        if (canHit)
        {
            missedHit = true;
        }
    }
}

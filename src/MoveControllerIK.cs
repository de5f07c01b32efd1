/*
 * Steps four legs in diagonal pairs from one endless coroutine: legs 1 and 4 try to move, and only
 * once neither is moving are legs 2 and 3 retried every frame until both have settled.
 */
using System.Collections;
using UnityEngine;

public class MoveControllerIK : MonoBehaviour
{
    public LegController leg01;
    public LegController leg02;
    public LegController leg03;
    public LegController leg04;

    private Coroutine moveCoroutine;

    void Start() 
    {
        moveCoroutine = StartCoroutine(LegUpdateCoroutine());
    }

    void OnEnable() 
    {
        // The first OnEnable comes before Start, so this check leaves the first launch to Start
        // and only restarts the loop on later re-enables.
        if (moveCoroutine == null)
            return;

        StopAllCoroutines();
        StartCoroutine(LegUpdateCoroutine());
    }

    void OnDisable() 
    {
        StopAllCoroutines();
    }

    IEnumerator LegUpdateCoroutine()
    {
        while(true)
        {
            leg01.TryMove();
            leg04.TryMove();

            yield return null;

            if (leg01.isMoving || leg04.isMoving)
                continue;

            do
            {
                leg02.TryMove();
                leg03.TryMove();

                yield return null;
            }
            while(leg02.isMoving || leg03.isMoving);
        }
    }
}

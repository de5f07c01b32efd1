/*
 * Alternates two legs in one coroutine: leg01 tries to step each frame, and once it is not moving
 * after a try, leg02 tries every frame until it stops.
 */
using System.Collections;
using UnityEngine;

public class WalkerLegController : MonoBehaviour
{
    public LegController leg01;
    public LegController leg02;

    void Start()
    {
        StartCoroutine(LegUpdateCoroutine());
    }

    IEnumerator LegUpdateCoroutine()
    {
        while(true)
        {
            leg01.TryMove();
            yield return null;

            if(leg01.isMoving == false)
            {
                do 
                { 
                    leg02.TryMove();
                    yield return null;
                } while(leg02.isMoving);
            }
        }
    }
}

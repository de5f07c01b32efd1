using UnityEngine;

/// <summary>
/// Destroys its object once the accumulated frame time passes the limit; it counts scaled time, so
/// it pauses when time is scaled to zero.
/// </summary>
public class DestroyAfterTime : MonoBehaviour
{
    public float timeToDestory = 10f;
    float elapsedTime;

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        if(elapsedTime > timeToDestory)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * A component whose Start and Update methods contain no statements.
 */
using UnityEngine;

public class BossTrigger : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

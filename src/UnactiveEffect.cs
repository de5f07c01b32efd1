/*
 * Exposes a public method that deactivates the GameObject it sits on.
 */
using UnityEngine;

public class UnactiveEffect : MonoBehaviour
{
    public void Unactive()
    {
        gameObject.SetActive(false);
    }
}

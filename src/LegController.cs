using System.Collections;
using UnityEngine;

/// <summary>
/// Walker leg: the IK foot target stays planted until the body anchor is more than stepDistance
/// away, then steps to the anchor along an arc over stepTime seconds.
/// </summary>
public class LegController : MonoBehaviour
{
    public Transform footTarget;
    public Transform bodyAnchor;

    [Space(10)]
    public float stepDistance = 1f;
    public float stepHeight = 0.5f;
    public float stepTime = 0.25f;

    [HideInInspector] public bool isMoving;

    private Vector3 footPosition;

    void Awake()
    {
        footPosition = footTarget.position;
    }

    void LateUpdate()
    {
        // Keeps the foot fixed in the world while the body moves on.
        footTarget.position = footPosition;
    }

    void OnDisable()
    {
        // A disable stops the step coroutine, so the next enable starts from a planted foot.
        isMoving = false;
    }

    public void TryMove()
    {
        if (isMoving) return;
        if (Vector3.Distance(footPosition, bodyAnchor.position) <= stepDistance) return;

        StartCoroutine(StepCoroutine());
    }

    IEnumerator StepCoroutine()
    {
        isMoving = true;

        Vector3 from = footPosition;
        Vector3 to = bodyAnchor.position;
        Vector3 between = (from + to) * 0.5f + Vector3.up * stepHeight;

        float t = 0f;
        while (t < 1f)
        {
            t = Mathf.Min(1f, t + Time.deltaTime / stepTime);
            // Quadratic Bezier through the raised midpoint.
            footPosition = Vector3.Lerp(Vector3.Lerp(from, between, t), Vector3.Lerp(between, to, t), t);
            yield return null;
        }

        isMoving = false;
    }
}

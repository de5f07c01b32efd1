/*
 * Turns this object's SphereCollider into a trigger of the given radius on the AreaTrigger layer,
 * and asks TutorialManager for windowName whenever a collider enters.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public string windowName;
    public float radius = 2;

    SphereCollider sphereCollider;

    private void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("AreaTrigger");

        sphereCollider = GetComponent<SphereCollider>();
        sphereCollider.isTrigger = true;
        sphereCollider.radius = radius;
    }

    private void OnTriggerEnter(Collider other)
    {
        TutorialManager.instance.ShowMessage(windowName);
    }
}

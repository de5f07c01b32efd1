/*
 * Each frame, decides whether the object it sits on may be placed and writes the answer to
 * BuildingMode.instance.canBuild. Every child BuildPoint must report contact on at most one layer.
 * No trigger may overlap a collider outside layers 8 and 13. The object must also lie within the
 * current base's radius.
 */
using UnityEngine;

public class BuildingTrigger : MonoBehaviour
{
    private bool hasContact;
    private bool canBuild = true;

    void OnEnable()
    {
        canBuild = true;
        hasContact = false;
    }

    private void Update()
    {
        hasContact = CheckLayer();
        BuildingMode.instance.canBuild = hasContact && canBuild && IsInsideBase();
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer != 8 && other.gameObject.layer != 13)
        {
            canBuild = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        canBuild = true;
    }

    private bool CheckLayer()
    {
        BuildPoint[] points = GetComponentsInChildren<BuildPoint>();
        foreach(BuildPoint point in points)
        {
            // With no BuildPoint children, the loop is skipped and the check passes.
            if (!point.hasContact || point.layers.Count > 1)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsInsideBase()
    {
        BuildingBase currentBase = CraftingMenu.instance.currentBase;
        if (currentBase == null)
        {
            return false;
        }

        Vector3 objPos = transform.position;
        Vector3 basePos = currentBase.transform.position;
        // A distance exactly equal to the radius still counts as inside the base.
        if (Vector3.Distance(objPos, basePos) > currentBase.radius)
        {
            return false;
        }

        return true;
    }
}

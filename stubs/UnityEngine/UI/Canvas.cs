// Stand-in for Canvas, CanvasGroup, CanvasScaler and RectTransformUtility: they hold their values; the utility computes against the RectTransform pose.
namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        /// <summary>Whether every enabled group from t up (to one that ignores its parents) allows it.</summary>
        internal static bool AllowAbove(Transform t, System.Func<CanvasGroup, bool> allows)
        {
            for (; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!allows(g)) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Casts the screen point (through cam, or straight for an overlay canvas when cam
        /// is null) onto the rect's plane and returns it in the rect's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float dist = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (dist < 0) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(dist));
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : EventSystems.UIBehaviour
    {
        public float matchWidthOrHeight;
    }
}

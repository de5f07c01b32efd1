// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, local and world pose,
// sibling order and Find by name or path.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        // World pose cache: valid while no transform anywhere has changed since it was computed.
        internal static int version;
        int cacheVersion = -1;
        Vector3 worldPos, worldScl;
        Quaternion worldRot;
        void Refresh()
        {
            if (cacheVersion == version) return;
            if (parentField == null) { worldPos = localPos; worldRot = localRot; worldScl = localScl; }
            else
            {
                worldScl = Vector3.Scale(parentField.lossyScale, localScl);
                worldRot = parentField.rotation * localRot;
                worldPos = parentField.TransformPoint(localPos);
            }
            cacheVersion = version;
        }

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentField?.children.Remove(this);
            parentField = p;
            version++;
            Engine.hierarchyVersion++;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                version++;
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }

        public Vector3 localPosition { get => localPos; set { localPos = value; version++; } }
        public Quaternion localRotation { get => localRot; set { localRot = value.normalized; version++; } }
        public Vector3 localScale { get => localScl; set { localScl = value; version++; } }

        public Vector3 position
        {
            get { Refresh(); return worldPos; }
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get { Refresh(); return worldRot; }
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale { get { Refresh(); return worldScl; } }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Rotate(Vector3 euler) => localRotation = localRot * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int GetSiblingIndex() => parentField != null ? parentField.children.IndexOf(this) : Engine.Roots().ToList().IndexOf(gameObject);
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentField) if (t == p) return true; return false; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal virtual void CopyFrom(Transform o)
        {
            localPos = o.localPos; localRot = o.localRot; localScl = o.localScl;
            parentField = o.parentField;
            version++;
            Engine.hierarchyVersion++;
            if (parentField != null) parentField.children[parentField.children.IndexOf(o)] = this;
            children.AddRange(o.children);
            foreach (var c in children) c.parentField = this;
            go = o.go;
        }
        internal virtual void CopyPose(Transform o, bool isRoot)
        {
            if (!isRoot) { localPos = o.localPos; localRot = o.localRot; }
            localScl = o.localScl;
            version++;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// These are plain fields that nothing here reads or updates. In Unity they are derived
        /// from the anchors, anchoredPosition and sizeDelta, and setting them changes those values.
        /// </summary>
        public Vector2 offsetMin, offsetMax;
        /// <summary>
        /// This reads and writes localPosition directly, ignoring anchors and pivot. Unity measures
        /// anchoredPosition from the anchor reference point, so the two agree only when that point
        /// coincides with the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// The size comes from sizeDelta alone, while Unity adds the parent's size scaled by
        /// anchorMax minus anchorMin, so stretched anchors give a different rect there. For
        /// example, pivot (0.5, 0.5) and sizeDelta (100, 40) give x -50, y -20, width 100 and
        /// height 40 here.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        internal override void CopyPose(Transform o, bool isRoot)
        {
            base.CopyPose(o, isRoot);
            if (o is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; offsetMin = r.offsetMin; offsetMax = r.offsetMax; }
        }
    }
}

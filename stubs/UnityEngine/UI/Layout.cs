// Stand-in for UnityEngine.UI's layout (AspectRatioFitter, layout groups, ContentSizeFitter, LayoutRebuilder): they hold their values; the fitter sizes its rect.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        [SerializeField] AspectMode m_AspectMode;
        [SerializeField] float m_AspectRatio = 1;
        public AspectMode aspectMode { get => m_AspectMode; set { m_AspectMode = value; UpdateRect(); } }
        public float aspectRatio { get => m_AspectRatio; set { m_AspectRatio = value; UpdateRect(); } }

        void UpdateRect()
        {
            if (!(transform is RectTransform rt) || m_AspectRatio <= 0) return;
            Vector2 size = rt.sizeDelta, parent = rt.parent is RectTransform p ? p.rect.size : size;
            bool wider = parent.y > 0 && parent.x / parent.y > m_AspectRatio;
            switch (m_AspectMode)
            {
                case AspectMode.WidthControlsHeight: size.y = size.x / m_AspectRatio; break;
                case AspectMode.HeightControlsWidth: size.x = size.y * m_AspectRatio; break;
                case AspectMode.FitInParent: size = wider ? new Vector2(parent.y * m_AspectRatio, parent.y) : new Vector2(parent.x, parent.x / m_AspectRatio); break;
                case AspectMode.EnvelopeParent: size = wider ? new Vector2(parent.x, parent.x / m_AspectRatio) : new Vector2(parent.y * m_AspectRatio, parent.y); break;
            }
            rt.sizeDelta = size;
        }
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childControlWidth, childControlHeight, childForceExpandWidth = true, childForceExpandHeight = true;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public int constraintCount = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    public static class LayoutRebuilder
    {
        // Layout is not computed here (nothing is drawn): rebuilding leaves positions as they are.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

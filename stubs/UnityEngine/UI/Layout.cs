// Stand-in for UnityEngine.UI's AspectRatioFitter: it holds its values and sizes its rect.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        [SerializeField] AspectMode m_AspectMode;
        [SerializeField] float m_AspectRatio = 1;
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
                // Unity's FitInParent and EnvelopeParent stretch the anchors over the parent and
                // keep sizeDelta relative to it, while here the whole size goes into sizeDelta and
                // the anchors stay as they are.
                case AspectMode.FitInParent: size = wider ? new Vector2(parent.y * m_AspectRatio, parent.y) : new Vector2(parent.x, parent.x / m_AspectRatio); break;
                case AspectMode.EnvelopeParent: size = wider ? new Vector2(parent.x, parent.x / m_AspectRatio) : new Vector2(parent.y * m_AspectRatio, parent.y); break;
            }
            rt.sizeDelta = size;
        }
    }
}

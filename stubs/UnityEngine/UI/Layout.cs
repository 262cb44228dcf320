// Stand-in for the Unity engine's UI layout (UnityEngine.UI): layout groups, ContentSizeFitter, CanvasScaler; they hold their settings.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_Spacing;
        [SerializeField] int m_ConstraintCount = 2;
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
    }

    public class ContentSizeFitter : UnityEngine.EventSystems.UIBehaviour { }

    public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour { }
}

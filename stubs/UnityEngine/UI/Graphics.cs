// Stand-in for the Unity engine's UI graphics (UnityEngine.UI): Graphic, Image, RawImage, Text, Shadow; they hold their values.
namespace UnityEngine.UI
{
    public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sizes the rectangle to the sprite's own size in pixels.
        public void SetNativeSize()
        {
            if (m_Sprite == null || rectTransform == null) return;
            // Unity divides the sprite's size by its pixels per unit relative to the canvas and
            // sets the anchor max to the anchor min first; this stub writes the raw pixel size and
            // leaves the anchors alone.
            rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] int m_MaxSize = 40;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
        public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
    }

    public class Shadow : UnityEngine.EventSystems.UIBehaviour { }
}

// Stand-in for TextMesh Pro (TMPro): text components that hold their text, colour and face colour.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] Color32 m_faceColor = new Color32(255, 255, 255, 255);

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public Color32 faceColor { get { return m_faceColor; } set { m_faceColor = value; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
}

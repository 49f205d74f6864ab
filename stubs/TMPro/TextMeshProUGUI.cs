// Stand-in for TextMesh Pro: TextMeshProUGUI is a text graphic (text, color, alignment) that draws
// nothing.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, TopRight }

    public class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }
    }
}

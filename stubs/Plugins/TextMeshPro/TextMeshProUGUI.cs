// Stand-in for TextMeshPro: the uGUI text component keeps its text, colour and size; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        // Same text, without a new layout pass: here nothing is laid out either way.
        public string textWithoutRelayouting
        {
            set { text = value; }
        }

        public float fontSize { get; set; } = 36f;
    }
}

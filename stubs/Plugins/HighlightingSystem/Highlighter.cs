// Stand-in for the HighlightingSystem asset: a highlighter keeps whether and in which colour its
// object is highlighted; the renderer on the camera draws nothing.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool constantly { get; private set; }
        public Color constantColor { get; private set; } = Color.yellow;

        public void ConstantOn()
        {
            constantly = true;
        }

        public void ConstantOn(Color color)
        {
            constantColor = color;
            constantly = true;
        }

        public void ConstantOff()
        {
            constantly = false;
        }
    }

    public class HighlightingRenderer : MonoBehaviour
    {
    }
}

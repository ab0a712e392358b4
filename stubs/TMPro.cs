// Stand-in for TextMeshPro's text component: it holds what the scripts set; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
        public float fontSize = 36f;
        public Color color = Color.white;
    }
}

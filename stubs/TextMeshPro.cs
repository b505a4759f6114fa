// Stand-in for TextMeshPro: a world-space text with its colour, and nothing that draws it.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }
}

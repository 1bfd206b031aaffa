// Stand-in for TextMeshPro (TMPro), Unity's text renderer: the text and colour a scene shows.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}

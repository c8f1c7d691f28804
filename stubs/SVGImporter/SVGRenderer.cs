// Stand-in for SVGImporter's SVGRenderer: a scene renderer of a vector graphic. Keeps its tint colour and
// graphic (serialized, so Instantiate copies them); draws nothing.
using UnityEngine;

namespace SVGImporter
{
    public class SVGRenderer : MonoBehaviour
    {
        [SerializeField] private Color _color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private SVGAsset _vectorGraphics;

        public Color color { get { return _color; } set { _color = value; } }
        public SVGAsset vectorGraphics { get { return _vectorGraphics; } set { _vectorGraphics = value; } }
    }
}

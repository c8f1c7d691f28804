// Stand-in for SVGImporter's SVGImage: a UI component showing a vector graphic. Keeps its tint colour and
// graphic (serialized, so Instantiate copies them); draws nothing.
using UnityEngine;

namespace SVGImporter
{
    public class SVGImage : MonoBehaviour
    {
        [SerializeField] private Color _color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private SVGAsset _vectorGraphics;

        public Color color { get { return _color; } set { _color = value; } }
        public SVGAsset vectorGraphics { get { return _vectorGraphics; } set { _vectorGraphics = value; } }
    }
}

// Stand-in for SVGImporter's SVGImage: a UI graphic showing a vector graphic. Keeps its tint colour
// (Graphic.color) and graphic (serialized, so Instantiate copies them); draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace SVGImporter
{
    public class SVGImage : Graphic
    {
        [SerializeField] private SVGAsset _vectorGraphics;

        public SVGAsset vectorGraphics { get { return _vectorGraphics; } set { _vectorGraphics = value; } }
    }
}

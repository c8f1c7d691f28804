// Stand-in for SVGImporter's SVGAsset: an imported vector graphic asset. It holds no drawing here;
// it exists so components and characters can reference and swap their graphics.
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject
    {
    }
}

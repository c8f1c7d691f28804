/*
 * Asset type, created from the editor's Create menu, holding a character's name, images, sprites,
 * colour, type string and unlock flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Character", menuName = "New Character")]
public class Character : ScriptableObject
{

    public CharacterName _name;
    public SVGImporter.SVGAsset _charImage;
    public Sprite _foreground;
    public Sprite _background;
    public Sprite _footerCircle;

    public Color _color;

    public string _charType;
    public bool _isUnlocked;
}

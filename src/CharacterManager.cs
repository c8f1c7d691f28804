/*
 * Turns the _charType text of each character into lists of indexes: both public methods call
 * PopulateCharList with a fixed type string, and it walks _characters from index 0, keeping each
 * index whose type matches exactly, case included.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding every character, indexed by CharacterName, and the lists of the Adventure and
/// Arcade ones.
/// </summary>
[CreateAssetMenu(fileName = "CharacterManager", menuName = "CharacterManager")]
public class CharacterManager : ScriptableObject
{
    public Character[] _characters;//All the characters, in the order of CharacterName

    public List<int> PopulateAdvCharList()//Indexes of the characters unlocked by finishing the worlds
    {
        return PopulateCharList("Adventure");
    }

    public List<int> PopulateArcCharList()//Indexes of the characters unlocked by the arcade scores
    {
        return PopulateCharList("Arcade");
    }

    private List<int> PopulateCharList(string _charType)
    {
        List<int> _charList = new List<int>();

        // The result is in ascending order; a type no character has gives an empty list, and a
        // null array or null element throws.
        for (int i = 0; i < _characters.Length; i++)
        {
            if (_characters[i]._charType == _charType)
            {
                _charList.Add(i);
            }
        }

        return _charList;
    }
}

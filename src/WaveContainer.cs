/*
 * Asset, created from the editor's Create menu, holding wave prefabs that callers index by wave
 * number.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Level_", menuName = "WaveContainer")]
public class WaveContainer : ScriptableObject
{

    public GameObject[] _waves;
}

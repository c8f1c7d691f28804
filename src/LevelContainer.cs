/*
 * Asset, created from the editor's Create menu, grouping wave containers into one array.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Container_", menuName = "LevelContainer")]
public class LevelContainer : ScriptableObject
{
    public WaveContainer[] _waveContainer;

}

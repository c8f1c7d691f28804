/*
 * Serializable inspector data for one line: its type, prefab, position and rotation, plus end
 * position, second start position and time for moving lines, an image offset and an end rotation.
 */
using UnityEngine;

[System.Serializable]
public class BrickLine
{
    public LineType _lineType;
    [Header("Line properties")]
    public GameObject line;
    public Vector3 linePosition;
    public Vector3 lineRotation;
    [Header("Moving/Rotating properties")]
    public Vector3 _lineEndPosition;
    public Vector3 _lineSecondStartPositon;
    public float _time;
    [Header("Rotating properties")]
    public Vector3 _lineImageOffSet;
    [Header("Half Rotating properties")]
    public Vector3 _endRotation;
}

/*
 * Serializable inspector data for one dash enemy: its prefab, dash type, timings, spawn point and
 * line index, half-movement flag, shape direction and form, and a letter.
 */
using UnityEngine;

[System.Serializable]
public class BrickDash
{
    public GameObject enemy;
    [Header("Dash properties")]
    public DashType _dashType;
    public float _time;
    public float _waitTime;
    public int _spawnPoint;
    public int _lineIndex;
    public bool _halfMovement;
    [Header("Shape properties")]
    public Direction _shapeDirection;
    public ShapeForm _shaperForm;
    [Header("Secondary Player Properties")]
    public string _letter;

}

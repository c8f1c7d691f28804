/*
 * Serializable inspector data for one dash-change object: its prefab, start and end positions,
 * rotation, movement type, timings, circle rotation, speed and spawn point.
 */
using UnityEngine;

[System.Serializable]
public class BrickDashChange
{
    public GameObject _dashChange;
    public Vector3 _dashPosition;
    public Vector3 _dashEndPosition;
    public Vector3 _dashRotation;
    public DashMovementType _dashMovement;
    public float _time;
    public float _waitTime;
    public float _circleRotation;
    public float _speed;
    public int _spawnPoint;
}

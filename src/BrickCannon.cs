/*
 * Serializable inspector data for one cannon: its prefab, position, rotation and rotation
 * direction, plus howitzer z angle, fire rate, and laser, wait and rotation timings.
 */
using UnityEngine;

[System.Serializable]
public class BrickCannon
{
    public GameObject _cannon;
    [Header("Cannon properties")]
    public Vector3 _cannonPosition;
    [Header("Cannon properties")]
    public Vector3 _cannonRotation;
    public CannonRotationDir _rotationDirection;
    [Header("Howitzer properties")]
    public float _howitzerZRotation;
    public float _fireRate;
    public float _laserTimeBeforeDisappear;
    public float _waitTime;
    public float _rotationTime;
}

/*
 * Serializable inspector data for one wall: its prefab, y position, and open and close times.
 */
using UnityEngine;

[System.Serializable]
public class BrickWall
{
    public GameObject wall;
    [Header("Wall properties")]
    public float wallYPosition;
    public float _openTime;
    public float _closeTime;
}

/*
 * Serializable inspector data that pairs a portal prefab with a dash prefab: portal number, offset
 * and line index, dash movement type and spawn point, and shape direction and form.
 */
using UnityEngine;

[System.Serializable]
public class BrickPortal
{
    public GameObject _portal;
    public GameObject _dash;
    [Header("Portal properties")]
    public PortalNumber _portalNumber;
    public Vector3 _portalOffSet;
    public int _lineIndex;
    [Header("Dash properties")]
    public DashMovementType _dashMoveType;
    public int _dashSpawnPoint;
    [Header("Dash/Shape properties")]
    public Direction _shapeDirection;
    public ShapeForm _shapeForm;
}

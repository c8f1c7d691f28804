/*
 * Links pairs of portals that share a PortalNumber. When a moving Dash enters one portal, the Dash
 * is recorded, stopped and played out through its disappear animation, and the sibling portal
 * spawns a fresh Dash from its own prefab on its own line. The first Dash to enter fixes the speed
 * and time for both portals. Wave fills the configuration fields and MyLine, then lists the portal
 * in PortalList, where Start looks for the sibling. Home portals instead search the whole scene
 * and take their line from a parent EnemyLine. The movement type decides the spawn position, end
 * point and travel time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    public PortalNumber _portalNumber;
    public Transform _portalSpawnPoint;
    public GameObject _dash;
    public int _dashSpawnPoint;
    public DashMovementType _dashMoveType;
    public Direction _shapeDirection;
    public ShapeForm _shapeForm;

    public bool _speedSet;
    public float _dashSpeed, _dashTime;

    Portal _siblingPortal;
    Wave _wave;
    EnemyLine _myLine; //Per portali nella home
    GameObject _obj; //Oggetto istanziato per l'altra home

    /// <summary>
    /// Each Dash triggers the portal only once. The list only grows while the portal lives.
    /// </summary>
    public List<Dash> _collidingDash = new List<Dash>(); //Dasere che hanno già collisionato con il portale

    Pitagora _pitagora = new Pitagora();
    ShapeProperties _shape = new ShapeProperties();
    Triangle _triangle = new Triangle();
    Circle _circle = new Circle();

    // Start is called before the first frame update
    void Start()
    {
        _wave = FindObjectOfType<Wave>();
        // If several portals match, the last one found wins. If none match, _siblingPortal stays
        // null. For non-home portals, the sibling must already be in Wave's PortalList.
        if (_portalNumber != PortalNumber.Home)
        {
            foreach (Portal portal in _wave.PortalList)
            {
                if (portal._portalNumber == _portalNumber && portal.GetInstanceID() != GetInstanceID())
                {
                    _siblingPortal = portal;
                }

            }
        }
        else
        {
            Portal[] portals = FindObjectsOfType<Portal>();

            _myLine = GetComponentInParent<EnemyLine>();

            foreach (Portal portal in portals)
            {
                if (portal._portalNumber == _portalNumber && portal.GetInstanceID() != GetInstanceID())
                {
                    _siblingPortal = portal;
                }

            }
        }


    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        bool _isColliding = false;
        // The entering collider is assumed to belong to a Dash, since it is used below without a
        // check.
        Dash dash = other.GetComponentInParent<Dash>();

        //Set dash speed
        if (!_speedSet)
        {
            _dashSpeed = dash._speed;
            _dashTime = dash.time;
            _speedSet = true;
            _siblingPortal._dashSpeed = _dashSpeed;
            _siblingPortal._speedSet = true;
            _siblingPortal._dashTime = _dashTime;
        }


        foreach (Dash colDash in _collidingDash)
        {
            if (dash == colDash)
            {
                _isColliding = true;
            }
        }

        // Only a moving Dash passes. The sibling spawns its copy first, and then clearing move
        // keeps this Dash from passing again.
        if (!_isColliding && dash.move)
        {
            _collidingDash.Add(dash);
            _siblingPortal.InstantiateDash();
            dash.move = false;

            switch (_dashMoveType)
            {
                case DashMovementType.Shape:
                    other.GetComponentInParent<Shape>().CollisionWithPortal = true;
                    other.GetComponentInParent<ChildDash>().StartCoroutine("Disappear");
                    break;

                case DashMovementType.Linear:
                    // The Dash is turned to face opposite the portal. For example, a portal at 90
                    // degrees gives 270.
                    dash.transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + 180);
                    other.GetComponentInParent<Animator>().SetTrigger("Disappear");
                    break;

                case DashMovementType.Circle:
                    //Flip dash
                    other.GetComponentInParent<Animator>().SetTrigger("Disappear");
                    // A 180-degree turn about Y mirrors the Dash image.
                    dash.GetComponentInChildren<DashImage>().transform.Rotate(new Vector3(0, 180, 0));
                    break;
            }

            if (_portalNumber == PortalNumber.Home)
            {
                dash.CollideWithPortal = true;
            }
        }
    }


    /// <summary>
    /// Runs on the sibling, so the line, spawn point, direction and form used here are the
    /// sibling's own. _myLine must be set, or parenting fails.
    /// </summary>
    void InstantiateDash()
    {
        _obj = Instantiate(_dash);

        _obj.transform.parent = _myLine.transform;

        Dash newDash = _obj.GetComponent<Dash>();

        newDash._dashType = DashType.Portal;
        newDash._speed = _dashSpeed;

        float _hypotenuse = 0;
        switch (_dashMoveType)
        {
            case DashMovementType.Linear:
                newDash.GetComponentInParent<Animator>().SetFloat("Speed", _dashSpeed);
                _obj.transform.position = _portalSpawnPoint.position;
                // Spawn points are 1-based in configuration and in NextSpawnPoint's result, hence
                // the minus one.
                newDash._endPosition = _myLine._spawnPoints[_shape.NextSpawnPoint(_dashSpawnPoint, Direction.Linear, _shapeForm) - 1].localPosition;
                _hypotenuse = _pitagora.CalculateHypotenuse(_myLine._spawnPoints[0].position, _myLine._spawnPoints[1].position);
                // Equals 2 × distance ÷ speed, the inverse of Wave's linear speed of distance ÷
                // time × 2. A Dash with time 3 over distance 3 gets speed 2, and the copy made
                // here gets time 3 again.
                newDash.time = _hypotenuse / (_dashSpeed / 2);
                _obj.transform.Rotate(gameObject.transform.eulerAngles);
                break;
                
            case DashMovementType.Circle:                
                newDash.GetComponentInChildren<Animator>().SetFloat("Speed", _dashSpeed);
                LineImage _imageLine = _myLine.GetComponentInChildren<LineImage>();
                _obj.transform.position = _myLine.transform.position;
                // The extra angle scales inversely with the radius. A radius of 1.249 adds 15.5
                // degrees, and a radius of 2.498 adds 7.75.
                _obj.transform.localEulerAngles = _circle.RotateDashSpawned(_dashSpawnPoint, _shapeDirection) + new Vector3(0,0,15.5f*(1.249f/_imageLine.circleRadius));
                newDash.time = _dashTime;
                break;

            case DashMovementType.Shape:
                _hypotenuse = _pitagora.CalculateHypotenuse(_myLine._spawnPoints[1].position, _myLine._spawnPoints[0].position);
                Shape _newShape = _obj.GetComponent<Shape>();                
                _obj.transform.localEulerAngles = Vector3.zero;

                _newShape._direction = _shapeDirection;
                _newShape._spawnPoint = _dashSpawnPoint;
                _newShape._shapeForm = _shapeForm;
                
                _obj.transform.localPosition = _myLine._spawnPoints[_dashSpawnPoint - 1].localPosition;
                newDash._endPosition = _myLine._spawnPoints[_shape.NextSpawnPoint(_dashSpawnPoint, _shapeDirection, _shapeForm) - 1].localPosition;
                
                // No factor of two here, which matches Wave's shape speed of distance ÷ time.
                newDash.time = _hypotenuse / _dashSpeed;
                _newShape._childDash_01.GetComponent<Animator>().SetFloat("Speed", _dashSpeed);
                break;
        }

        // A copy spawned during a slow-down starts slowed as well.
        if (_wave.SlowDown)
        {
            newDash._slowDown = true;
        }
    }

    public void Destroy()
    {
        // The portal leaves PortalList before it is destroyed, so Wave's loops no longer reach it.
        _wave.PortalList.Remove(this);
        Destroy(gameObject);
    }

    public bool SpeedSet { get => _speedSet; set => _speedSet = value; }
    public EnemyLine MyLine { get => _myLine; set => _myLine = value; }
    public Portal SiblingPortal { get => _siblingPortal; set => _siblingPortal = value; }
    public GameObject MyObject { get => _obj; set => _obj = value; }
}

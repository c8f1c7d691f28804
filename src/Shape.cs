/*
 * Drives a dash around the corners of a square or triangle using two ChildDash children that take
 * turns. Each SetNewPosition makes the idle child appear and the active one disappear, while the
 * Dash's start and end positions move one corner on and the curve corona follows. Destroy either
 * plays a destroy animation or reverses the children's running coroutines.
 */
using UnityEngine;

/// <summary>
/// Guarantees that GetComponent&lt;Dash&gt; in Start finds a Dash.
/// </summary>
[RequireComponent(typeof(Dash))]
public class Shape : MonoBehaviour {
    private ShapeProperties _shape = new ShapeProperties();
    private Triangle _triangle = new Triangle();
    private Square _square = new Square();
    public Direction _direction;
    public int _spawnPoint;
    public ChildDash _childDash_01, _childDash_02;
    public GameObject _curveCorona;
    public ShapeForm _shapeForm;

    private ChildState _childState;
    private Animator _childAnim_01, _childAnim_02;
    private Dash _dash;
    private EnemyLine _myLine;
    private bool _speedSet;
    private bool _isDestroying;
    private bool _collisionWithPortal;
    private int _startingSpawnPoint;

    // Use this for initialization
    void Start () {
        _childAnim_01 = _childDash_01.GetComponent<Animator>();
        _childAnim_02 = _childDash_02.GetComponent<Animator>();
        _dash = GetComponent<Dash>();
        _myLine = GetComponentInParent<EnemyLine>();

        _startingSpawnPoint = _spawnPoint;

        _childDash_01.SetStartState(_spawnPoint, _direction);
        // The second child starts at the corner after the first.
        _childDash_02.SetStartState(_shape.NextSpawnPoint(_spawnPoint, _direction, _shapeForm), _direction);

        if(_shapeForm == ShapeForm.Square)
        {
            _curveCorona.transform.localPosition = _square.MoveCorona(_spawnPoint, _direction, new Vector2(.1809897f, .1809897f));
        }
        else
        {
            _curveCorona.transform.localPosition = _triangle.MoveCorona(_spawnPoint, _direction);
        }

        _childAnim_01.SetTrigger("Appear");
    }

    public void SetNewPosition()
    {
        // The dash starts from where it is now. _spawnPoint moves on one corner and the end is the
        // corner after that, with -1 because spawn points are numbered from 1.
        _dash._startPosition = transform.localPosition;

        _spawnPoint = _shape.NextSpawnPoint(_spawnPoint, _direction, _shapeForm);
        _dash._endPosition = _myLine._spawnPoints[_shape.NextSpawnPoint(_spawnPoint, _direction, _shapeForm) - 1].localPosition;

        if (_shapeForm == ShapeForm.Square)
        {
            _curveCorona.transform.localPosition = _square.MoveCorona(_spawnPoint, _direction, new Vector2(.1809897f, .1809897f));
        }
        else
        {
            _curveCorona.transform.localPosition = _triangle.MoveCorona(_spawnPoint, _direction);
        }

        if (_childState == ChildState.One)
        {
            // Coroutines are started by name, so ChildDash must have methods called Appear and
            // Disappear.
            _childDash_02.StartCoroutine("Appear");
            _childDash_01.StartCoroutine("Disappear");
            _childState = ChildState.Two;           
        }
        else
        {
            _childDash_01.StartCoroutine("Appear");
            _childDash_02.StartCoroutine("Disappear");
            _childState = ChildState.One;
        }
        // Progress is reset and move is cleared, so the dash stays stopped until move is set
        // again.
        _dash._shapeProgress = 0f;
        _dash.move = false;
    }

    public void Disappear()
    {
        if (_childState == ChildState.One)
        {
            _childDash_01.StartCoroutine("Disappear");
        }
        else
        {
            _childDash_02.StartCoroutine("Disappear");
        }
    }

    public void Destroy()
    {
        _isDestroying = true;

        // If the dash is moving or a child's i is nearly 1, the Destroy trigger plays on the
        // active child, with its Animator re-enabled first.
        if (_dash.move || _childDash_01.i >= 0.9995f || _childDash_02.i >= 0.9995f)
        {
            if (_childState == ChildState.One)
            {
                _childAnim_01.enabled = true;
                _childAnim_01.SetTrigger("Destroy");
            }
            else
            {
                _childAnim_02.enabled = true;
                _childAnim_02.SetTrigger("Destroy");
            }
        }
        else
        {
            // Otherwise both children run their coroutines backwards, and their colliders are
            // switched off. They also run faster (1.25) when child 1's i is within 0.2 of either
            // end.
            _childDash_01._reverseCoroutine = true;
            _childDash_02._reverseCoroutine = true;
            if(_childDash_01.i <= 0.2f || _childDash_01.i >= 0.8f)
            {
                _childDash_01.CoroutineSpeed = 1.25f;
                _childDash_02.CoroutineSpeed = 1.25f;
            }
            _childDash_01.ChildCollider.SetActive(false);
            _childDash_02.ChildCollider.SetActive(false);
        }
    }

    public bool IsDestroying { get { return _isDestroying; } set { _isDestroying = value; } }
    public bool CollisionWithPortal { get { return _collisionWithPortal; } set { _collisionWithPortal = value; } }
}

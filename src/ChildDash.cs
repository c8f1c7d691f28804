/*
 * Animates one segment of a dash. Appear grows the segment and its collider; on completion it
 * calls Move, which starts the parent Dash. Disappear shrinks the segment, resets its pieces and
 * calls ActionWhenDisappeared, which steps it to the next position on a square or triangle path
 * using the shape helpers' state. Both coroutines share the progress field i and reset it to 0
 * only at the end, so running them at the same time would mix their progress. While the parent
 * Shape is destroying, either coroutine destroys the segment part-way through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SVGImporter;

public class ChildDash : MonoBehaviour
{
    /// <summary>
    /// Internal variables that are used to manage animation
    /// </summary>
    public SVGRenderer[] _dashChilds;
    /// <summary>
    /// Activated when a destroying segment's Appear passes 0.55.
    /// </summary>
    public GameObject _curveCorona;
    /// <summary>
    /// Time elapsed during animation
    /// </summary>
    public float i, _startAnimationTime;

    /// <summary>
    /// Base duration, divided by Dash._speed in Start; a speed of 2 gives 0.1625 s. Dash rewrites
    /// it while slowed.
    /// </summary>
    private float _animationTime = .325f;

    /// <summary>
    /// Index of the segment's place on its path. The shape helper's ChildState advances it after
    /// each Disappear.
    /// </summary>
    private int state;
    
    /// <summary>
    /// When true, both coroutines advance i by raw deltaTime and ease the current scale and
    /// position back toward collapsed, with the factor scaled by _coroutineSpeed.
    /// </summary>
    public bool _reverseCoroutine;
    private float _coroutineSpeed = 1;

    private Transform _dx, _sx, _cntAnim;

    private GameObject _collider;

    /// <summary>
    /// Internal variables to describe the type of movement that the second is about to make
    /// </summary>
    private Dash _dash;
    private Direction _direction;
    private Triangle _triangle = new Triangle();
    private Square _square = new Square();
    private ShapeProperties _shape = new ShapeProperties();

    private Shape _parentShape;

    /// <summary>
    /// Used to manage type of movement
    /// </summary>
    public ShapeForm _moveType;

    void Awake()
    {

        // Each of these child components must exist, or Awake throws.
        _dx = GetComponentInChildren<DxDashPiece>().gameObject.transform;
        _sx = GetComponentInChildren<SxDashPiece>().gameObject.transform;
        _cntAnim = GetComponentInChildren<CnAnim>().gameObject.transform;
        _collider = GetComponentInChildren<DashEnemyCollider>().gameObject;

    }

    void Start()
    {
        _dash = transform.GetComponentInParent<Dash>();
        _parentShape = GetComponentInParent<Shape>();

        // A segment whose _sx piece starts with zero scale begins with its collider off.
        if (_sx.localScale.x <= 0)
        {
            _collider.SetActive(false);
        }

        // Needs _dash, found just above, so AnimationTime is only valid after Start.
        _animationTime = _animationTime / _dash._speed;
        _startAnimationTime = _animationTime;
    }

    /// <summary>
    /// Manage movement
    /// </summary>
    public void Move()
    {
        // A Dash already registered with the Wave simply resumes; otherwise StartToMove registers
        // it and starts it.
        if (_dash.AddToList)
        {
            _dash.move = true;
        }
        else
        {
            _dash.StartToMove();
        }

        StartCoroutine("Disable_Animator");
    }

    /// <summary>
    /// Make a move when animation was finished
    /// </summary>
    public void ActionWhenDisappeared()
    {
        // When the shape is destroying, the segment's renderers are removed, and a Portal dash is
        // destroyed entirely.
        if (_parentShape.IsDestroying)
        {
            foreach (var dashChild in _dashChilds)
            {
                Destroy(dashChild.gameObject);
            }

            if(_dash._dashType == DashType.Portal){

                _dash.Destroy();

            }
        }

        // Square places from the current state, then advances and rotates from the new state.
        // Triangle places and rotates from the current state, then advances.
        if (_moveType == ShapeForm.Square)
        {

            gameObject.transform.localPosition = _shape.MoveOneCoordinate(state, _direction, Vector3.zero, 0.1809896f);
            state = _square.ChildState(state);

            transform.localEulerAngles = _square.Rotate(state, _direction);
        }
        else
        {
            gameObject.transform.localPosition = _triangle.SetPosition(state, _direction, Vector3.zero);
            transform.localEulerAngles = _triangle.Rotate(state, _direction);

            state = _triangle.ChildState(state, _direction);
        }
    }

    /// <summary>
    /// For a square, position uses the next state while rotation uses the given one. For a
    /// triangle, both use the next child state.
    /// </summary>
    public void SetStartState(int _state, Direction _dir)
    {
        _direction = _dir;

        if (_moveType == ShapeForm.Square)
        {
            state = _state;
            gameObject.transform.localPosition = _shape.MoveOneCoordinate(_square.ChildState(_state), _direction, Vector3.zero, 0.1809896f);

            transform.localEulerAngles = _square.Rotate(state, _direction);
        }
        else
        {
            // This simply maps _dir to the same direction, ClockWise or AntiClockWise.
            Direction childDirection = Direction.AntiClockWise;

            if (_dir == Direction.AntiClockWise)
            {
                childDirection = Direction.AntiClockWise;
            }
            else
            {
                childDirection = Direction.ClockWise;
            }

            state = _state;

            gameObject.transform.localPosition = _triangle.SetPosition(_triangle.ChildState(_state, childDirection), _direction, Vector3.zero);
            transform.localEulerAngles = _triangle.Rotate(_triangle.ChildState(_state, childDirection), _direction);
        }
    }

    public void ChangeColor(Color _color)
    {

        foreach (var dashChild in _dashChilds)
        {
            dashChild.color = _color;
        }

    }

    /// <summary>
    /// Destroys the whole parent Dash, not just this segment.
    /// </summary>
    public void Destroy(){

        transform.GetComponentInParent<Dash>().Destroy();

    }

    //appear and disappear animations

    public IEnumerator Appear()
    {

        // i reaches 1 after _animationTime seconds of physics steps.
        float rate = 1 / _animationTime;

        float yc = 0;

        // Disappear leaves both pieces at zero scale, so they are restored here.
        _dx.localScale = new Vector3(1, 1, 1);
        _sx.localScale = new Vector3(1, 1, 1);

        _collider.SetActive(true);

        while (i < 1)
        {

            if (!_reverseCoroutine)
            {

                i += Time.deltaTime * rate;

                _cntAnim.localScale = new Vector3(Mathf.Lerp(0, 1, i), 1, 1);
                _dx.localPosition = new Vector3(Mathf.Lerp(-0.18098f, 0.18098f, i), 0, 0);

                _collider.transform.localScale = new Vector3(Mathf.Lerp(0.25f, 1, i), 1, 1);

                // Slides the collider offset from −0.72 to 0 ahead of the scale. At i 0.4 the
                // factor is 0.6, giving −0.288.
                if (i <= .7f)
                {
                    _collider.GetComponent<PolygonCollider2D>().offset = new Vector2(Mathf.Lerp(-0.72f, 0, i * 1.5f), 0);
                }
                else
                {
                    _collider.GetComponent<PolygonCollider2D>().offset = new Vector2(Mathf.Lerp(-0.72f, 0, i * 1.25f), 0); ;
                }

            }
            else
            {

                i += Time.deltaTime;

                // The factor grows with i, so each step covers more of the remaining distance
                // toward collapsed.
                _cntAnim.localScale = new Vector3(Mathf.Lerp(_cntAnim.localScale.x, 0, i * _coroutineSpeed), 1, 1);
                _dx.localPosition = new Vector3(Mathf.Lerp(_dx.localPosition.x, -0.18098f, i * _coroutineSpeed), 0, 0);

            }

            yc += 1;

            // Near completion, a segment that is not destroying starts the dash if it is not
            // already moving. When destroying, at 0.55 it shows the corona and removes itself
            // instead.
            if(i >= 0.9995f && !_dash.move && !_parentShape.IsDestroying){

                Move();
            
            }else if(i >= 0.55f && _parentShape.IsDestroying){

                _curveCorona.SetActive(true);
                Destroy(gameObject);

            }

            // Advances once per physics step, to keep pace with Dash.FixedUpdate.
            yield return new WaitForFixedUpdate();

        }

        // Reset so the next Appear or Disappear starts from zero.
        i = 0;

    }

    public IEnumerator Disappear()
    {

        float rate = 1 / _animationTime;

        float yc = 0;

        //position are set to understand that animation is finished
        _cntAnim.localPosition = new Vector3(.18098f, 0, 0);
        _cntAnim.Rotate(new Vector3(0, 0, 180));

        //reverse is oposite to appear
        while (i < 1)
        {

            if (!_reverseCoroutine)
            {

                i += Time.deltaTime * rate;

                _cntAnim.localScale = new Vector3(Mathf.Lerp(1, 0, i), 1, 1);
                _sx.localPosition = new Vector3(Mathf.Lerp(-0.18098f, 0.18098f, i), 0, 0);

                _collider.transform.localScale = new Vector3(Mathf.Lerp(1, 0.25f, i), 1, 1);

                if (i <= .85f)
                {
                    // At i 0.85 the factor is 0.425, giving an offset of about 0.31.
                    _collider.GetComponent<PolygonCollider2D>().offset = new Vector2(Mathf.Lerp(0, 0.72f, i * 0.5f), 0);
                }
                else
                {
                    _collider.GetComponent<PolygonCollider2D>().offset = new Vector2(Mathf.Lerp(0, 0.72f, i * 0.85f), 0);
                }

            }
            else
            {

                i += Time.deltaTime;

                _cntAnim.localScale = new Vector3(Mathf.Lerp(_cntAnim.localScale.x, 0, i * _coroutineSpeed), 1, 1);
                _sx.localPosition = new Vector3(Mathf.Lerp(_sx.localPosition.x, 0.18098f, i * _coroutineSpeed), 0, 0);

            }

            if (i >= 0.55f && _parentShape.IsDestroying)
            {
                Destroy(gameObject);
            }

            yc += 1;

            yield return new WaitForFixedUpdate();

        }

        // A portal collision removes the whole dash once the segment has vanished.
        if(_parentShape.CollisionWithPortal){

            Destroy(_dash.gameObject);

        }

        _collider.SetActive(false);

        //position are initialized with the starter position for next animation
        _sx.localPosition = new Vector3(-0.18098f, 0, 0);
        _cntAnim.localPosition = new Vector3(-0.18098f, 0, 0);
        _cntAnim.Rotate(new Vector3(0, 0, 180));
        _dx.localScale = new Vector3(0, 0, 0);
        _sx.localScale = new Vector3(0, 0, 0);

        // Only after the reset does the segment step to its next path position.
        ActionWhenDisappeared();

        i = 0;
    }

    public IEnumerator Disable_Animator(){

        // Waits one frame before deciding whether to turn off the Animator.
        yield return 0;
     
        if (!_parentShape.IsDestroying)
        {

            GetComponent<Animator>().enabled = false;

        } 

    }

    public GameObject ChildCollider
    {

        get
        {

            return _collider;

        }
        set
        {

            _collider = value;

        }

    }

    /// <summary>
    /// Multiplies the easing factor used in reverse mode.
    /// </summary>
    public float CoroutineSpeed{

        get{

            return _coroutineSpeed;

        }
        set{

            _coroutineSpeed = value;

        }

    }

    /// <summary>
    /// Dash overwrites this with a stretched value whenever its slowdown level rises.
    /// </summary>
    public float AnimationTime
    {

        get
        {

            return _animationTime;

        }
        set
        {

            _animationTime = value;

        }

    }

}

/*
 * Moves a dash each FixedUpdate once move is set and any waitTime has run out. Linear ping-pongs
 * between _startPosition and _endPosition over a period of time, Circle spins at 360/time degrees
 * per second, and Shape interpolates along one edge and asks Shape for the next when it arrives.
 * Slowdown divides elapsed time by _slowDownValue × 0.75 and stretches the ChildDash animations to
 * match. StartToMove registers the dash with the Wave and may start the game. Destroy either
 * removes the dash from the Wave's list or respawns it through HomeDash or HomePlayer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dash : MonoBehaviour {


    /// <summary>
    /// Time describe the time to go from one point to another 
    /// </summary>
    public float time, waitTime, _speed;

    private float _rotation;
    public float _shapeProgress;

    private float _initialRotation;

    /// <summary>
    /// At slowdown value 2 the divisor is 1.5, so motion runs at 2/3 speed. At value 1 it is 0.75,
    /// so time advances about 1.33 times faster.
    /// </summary>
    private float _slowDownMultiplier = .75f;

    /// <summary>
    /// Last level applied to the ChildDash segments; they are rescaled only when the level rises
    /// above it.
    /// </summary>
    private int _slowDownValue = 1, _currentSlowdownValue;

    /// <summary>
    /// Represent progress from point A to point B
    /// </summary>
    public float _progress;

    /// <summary>
    /// When true there is the movement
    /// </summary>
    public bool move;

    /// <summary>
    /// Element that describe typology of movements (Circle, Shape, Linear)
    /// </summary>
    public DashMovementType _moveType;

    public DashType _dashType;

    /// <summary>
    /// wait when equal to true
    /// </summary>
    public bool wait, _slowDown;

    /// <summary>
    /// Describes the current time and endpoint
    /// </summary>
    public Vector3 _endPosition, _startPosition;

    /// <summary>
    /// Elapsed time wrapped into one period of time.
    /// </summary>
    private float currentTime;

    private Wave _wave;
    private Shape _shape;
    /// <summary>
    /// Stops StartToMove from adding the dash to Wave.DashList twice.
    /// </summary>
    private bool _addedToList;
    private bool _alreadyDestroyed;
    public bool _isExploded;
    private bool _collideWithPortal;

    /// <summary>
    /// In Linear mode these count physics steps in the outbound half (_Gocounter) and the return
    /// half (_backCounter), each reset when its half begins.
    /// </summary>
    private int _Gocounter;
    private int _backCounter;
    private int _mathF, _pastMathf;

    void Start () {
		
        // A positive waitTime holds the dash still; Update counts it down only while move is true.
        if(waitTime > 0){

            wait = true;

        }

        if(_moveType == DashMovementType.Circle){

            SetRotation();

        }else if(_moveType == DashMovementType.Shape){

            _shape = GetComponent<Shape>();

        }

        // Captured once; Linear and Shape interpolate from here.
        _startPosition = transform.localPosition;

    }
	

    void FixedUpdate()
    {

        //set movement
        if (move && !wait)
        {
            if (_slowDown)
            {
                // Derived from the initial rate rather than compounded: 90°/s at value 2 gives
                // 60°/s.
                _rotation = _initialRotation / (_slowDownValue * _slowDownMultiplier);

                currentTime += Time.deltaTime / (_slowDownValue * _slowDownMultiplier);
                // Shape progress is not wrapped here; it keeps growing while the dash moves.
                _shapeProgress += (Time.deltaTime / (_slowDownValue * _slowDownMultiplier)) / time;

                // AnimationTime becomes _startAnimationTime × (value × 0.75) / time. Value 2 with
                // time 1.5 leaves it unchanged.
                if (_slowDownValue > _currentSlowdownValue)
                {

                    _currentSlowdownValue = _slowDownValue;

                    foreach (var child in GetComponentsInChildren<ChildDash>())
                    {

                        child.AnimationTime = child._startAnimationTime * ((_slowDownValue * _slowDownMultiplier) / time);

                    }

                }
            }
            else
            {
                currentTime += Time.deltaTime;
                _shapeProgress += Time.deltaTime / time;
            }

            currentTime %= time;

            _progress = currentTime / time;

            if (_moveType == DashMovementType.Linear)
            {
                if (_mathF != _pastMathf)
                {
                    if (_mathF == 1)
                    {
                        _Gocounter = 0;
                        _pastMathf = 1;
                    }
                    else if (_mathF == 0)
                    {
                        _backCounter = 0;
                        _pastMathf = 0;
                    }
                }

                // Floor(progress + 0.5) is 0 in the first half of the period and 1 in the second.
                if (Mathf.Floor(_progress + 0.5f) == 0)
                {
                    ++_Gocounter;
                    _mathF = 0;
                }
                else if (Mathf.Floor(_progress + 0.5f) == 1)
                {
                    _mathF = 1;
                    ++_backCounter;
                }
            }
            else
            {
                if (_shapeProgress >= 1)
                {
                    _Gocounter = 0;
                }
                else
                {
                    _Gocounter++;
                }
            }

            // Triangle wave 0→1→0, so Linear reaches _endPosition at mid-period and returns by its
            // end.
            _progress = Mathf.Abs((_progress - Mathf.Floor(_progress + 0.5f)) * 2);


            switch (_moveType)
            {

                case DashMovementType.Shape:

                    transform.localPosition = Vector3.Lerp(_startPosition, _endPosition, _shapeProgress);

                    // SetNewPosition is called on every step while progress is at or above 1.
                    if (_shapeProgress >= 1)
                    {

                        _shape.SetNewPosition();

                    }

                    break;

                case DashMovementType.Linear:

                    transform.localPosition = Vector3.Lerp(_startPosition, _endPosition, _progress);

                    break;

                case DashMovementType.Circle:

                    // Degrees per second times the frame time gives a full turn per period.
                    transform.Rotate(0, 0, _rotation * Time.deltaTime);

                    break;

            }

        }

    }

    /// <summary>
    /// The wait counts down per frame here, while movement advances per physics step.
    /// </summary>
    void Update(){

        //if there is a wait, reduce it
        if (wait & move)
        {

            if (_slowDown)
            {

                // The wait is slowed as movement is, by slowdown level times multiplier.
                waitTime -= Time.deltaTime / (_slowDownValue * _slowDownMultiplier);

            }
            else
            {

                waitTime -= Time.deltaTime;

            }

            if (waitTime <= 0)
            {

                wait = false;

            }

        }

    }

    /// <summary>
    /// SecondaryPlayer dashes do not set move here. The first dash to start marks the game started
    /// and may move the player line. A parent EnemyLine is required.
    /// </summary>
    public void StartToMove(){
        if (_dashType != DashType.SecondaryPlayer)
        {
            move = true;
        }
        _wave = FindObjectOfType<Wave>();

        if (!_wave.StartGame)
        {
            _wave.StartGame = true;

            if (_wave._movePlayerLine)
            {
                FindObjectOfType<Player>().MoveLine();
            }

        }

        if (!_addedToList)
        {
            _wave.DashList.Add(this);
            _addedToList = true;
        }

        if (GetComponentInParent<EnemyLine>()._time > 0)
        {
            GetComponentInParent<EnemyLine>()._move = true;
        }

        if (_moveType == DashMovementType.Linear || _moveType == DashMovementType.Circle)
        {

            GetComponent<Animator>().SetFloat("Speed", _speed);

        }

        if(_dashType == DashType.SecondaryPlayer)
        {

            GetComponent<Animator>().SetTrigger("YellowBlink");

        }

    }

    /// <summary>
    /// The removal branch runs outside HomeManager mode for dashes that have not exploded.
    /// Otherwise, unless a portal was hit, a replacement is spawned with the same timing and end
    /// points before this object is destroyed.
    /// </summary>
    public void Destroy()
    {

        if (_wave.MyManagerType != ManagerType.HomeManager && !_isExploded)
        {

            _wave.DashList.Remove(this);
        }
        else if (!_collideWithPortal)
        {

            if (GetComponent<HomeDash>())
            {

                if (_moveType == DashMovementType.Circle)
                {

                    GetComponent<HomeDash>().SpawnNewDash(time, _speed, _startPosition, _endPosition, new Vector3(0, 0, 270));

                }
                else
                {
                    // Portal and other shape dashes spawn their replacement the same way.
                    if (_dashType == DashType.Portal)
                    {

                        GetComponent<HomeDash>().SpawnNewDash(time, _speed, _startPosition, _endPosition, transform.eulerAngles);
                        transform.eulerAngles = new Vector3(0, 0, 180);

                    }
                    else
                    {
                        GetComponent<HomeDash>().SpawnNewDash(time, _speed, _startPosition, _endPosition, transform.eulerAngles);
                        transform.eulerAngles = new Vector3(0, 0, 180);
                    }
                }

            }
            else
            {

                GetComponentInChildren<HomePlayer>().SpawnNewDash(time, _speed, _startPosition, _endPosition, transform.eulerAngles);

            }
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// The _alreadyDestroyed guard makes repeat calls do nothing. The destroy animation is chosen
    /// by movement type.
    /// </summary>
    public void StartToDestroy()
    {

        if (!_alreadyDestroyed)
        {

            if (_dashType == DashType.SecondaryPlayer)
            {

                GetComponent<SecondaryPlayer>().ExplodeSecPlayer();

            }

            switch (_moveType)
            {

                case DashMovementType.Circle:

                    GetComponentInChildren<Animator>().SetTrigger("Destroy");

                    break;

                case DashMovementType.Shape:

                    GetComponent<Shape>().Destroy();

                    break;

                case DashMovementType.Linear:

                    GetComponent<Animator>().SetTrigger("Destroy");

                    break;

            }

            move = false;
            _alreadyDestroyed = true;

        }

    }

    /// <summary>
    /// One full turn per period: a time of 4 gives 90°/s. It is stored as the base for the slowdown
    /// scaling.
    /// </summary>
    public void SetRotation()
    {

        _rotation = 360 / time;
        _initialRotation = _rotation;

    }

    public float Rotation
    {

        get
        {

            return _rotation;

        }
        set
        {

            _rotation = value;

        }

    }

    public float CurrentTime
    {

        get
        {

            return currentTime;

        }
        set
        {

            currentTime = value;

        }

    }

    public bool CollideWithPortal
    {

        get
        {

            return _collideWithPortal;

        }
        set
        {

            _collideWithPortal = value;

        }

    }

    public bool AddToList
    {

        get
        {

            return _addedToList;

        }
        set
        {

            _addedToList = value;

        }

    }

    /// <summary>
    /// Raising this while slowed makes FixedUpdate rescale the child animations.
    /// </summary>
    public int SlowdownValue
    {

        get
        {

            return _slowDownValue;

        }
        set
        {

            _slowDownValue = value;

        }
    }

}

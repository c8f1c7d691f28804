using UnityEngine;



/// <summary>
/// Moves a splash screen dash in one of three ways: toward a target shape, in a back-and-forth
/// line, or in a constant spin. Motion can be held back by an optional start delay.
/// </summary>
public class SplashScreenDash : MonoBehaviour {

    public float time;
    public float waitTime;
    public float _shapeProgress;
    public float _speed;

    public bool move;
    public DashMovementType _moveType;
    public DashType _dashType;

    public bool wait;

    private float currentTime;
    private float _rotation;

    private Shape _shape;

    public Vector3 _endPosition;
    public Vector3 _startPosition;

    void Start()
    {
        // A positive waitTime makes Update count down the delay before FixedUpdate starts moving
        // the dash.
        if (waitTime > 0)
        {
            wait = true;
        }

        if(_moveType == DashMovementType.Circle)
        {
            SetRotation();
        }
        else if(_moveType == DashMovementType.Shape)
        {
            // Shape mode relies on a Shape component on the same object, which is called once
            // progress reaches 1.
            _shape = GetComponent<Shape>();
        }

        _startPosition = transform.localPosition;
    }

    void FixedUpdate()
    {
        if (move && !wait)
        {
            // _shapeProgress only ever grows, so after reaching 1 the Lerp clamps at _endPosition.
            // SetNewPosition is then called on every step until something resets it.
            _shapeProgress += Time.deltaTime / time;

            currentTime += Time.deltaTime;
            currentTime %= time;
            float t = currentTime / time;
            // Turns the wrapped phase into a triangle wave from 0 to 1 and back to 0. For example,
            // t 0.25 gives 0.5, t 0.5 gives 1 and t 0.75 gives 0.5, so the linear dash goes back
            // and forth once per period of time.
            t = Mathf.Abs((t - Mathf.Floor(t + .5f)) * 2);

            switch (_moveType)
            {
                case DashMovementType.Shape:

                    transform.localPosition = Vector3.Lerp(_startPosition, _endPosition, _shapeProgress);

                    if(_shapeProgress >= 1)
                    {
                        _shape.SetNewPosition();
                    }

                    break;

                case DashMovementType.Linear:
                    transform.localPosition = Vector3.Lerp(_startPosition, _endPosition, t);
                    break;

                case DashMovementType.Circle:
                    transform.Rotate(0, 0, _rotation * Time.deltaTime);
                    break;
            }
        }
    }

    void Update()
    {
        // The non-short-circuit & still behaves as a logical AND for bools. The countdown only
        // runs after StartToMove has set move.
        if (wait & move)
        {
            waitTime -= Time.deltaTime;

            if (waitTime <= 0)
            {
                wait = false;
            }
        }
    }

    /// <summary>
    /// This function is called in the animation corresponding to when the dash enter and should activate the moving
    /// </summary>
    public void StartToMove()
    {
        move = true;

        if (_moveType == DashMovementType.Shape || _moveType == DashMovementType.Circle)
        {
            // Only Shape and Circle dashes drive the animator Speed parameter.
            GetComponent<Animator>().SetFloat("Speed", _speed);
        }
    }

    public void Destroy()
    {
    }

    /// <summary>
    /// This function is called in the animation corresponding to the scale down of the dash
    /// </summary>
    public void StartToDestroy()
    {
    }


    /// It calculates how much should rotate per second in relation with the time that it will need it
    /// to do a complete spin
    public void SetRotation()
    {
        // Degrees per second for one full turn per period of time. For example, time 4 gives 90
        // degrees per second. A time of 0 gives infinity.
        _rotation = 360.0f / time;
    }

    public float Rotation
    {
        get { return _rotation; }
        set { _rotation = value; }
    }

    public float CurrentTime
    {
        get { return currentTime; }
        set { currentTime = value; }
    }
}

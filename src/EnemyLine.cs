/*
 * Moves an enemy line according to _lineType: sliding its position (Mobile) or local position
 * (HomeMobile) between a start and _endPos, spinning (Rotating), or swinging between two Euler
 * angles (HalfRotating). FixedUpdate turns elapsed time into a progress value that goes 0 to 1 and
 * back to 0, and _move gates all motion. When _secondStartPosition is set, later trips start from
 * there at the same speed once the first trip reaches the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLine : MonoBehaviour {

    public float _time;
    public float _rotationDegree;
    public bool _move;
    public bool _isPlayerLine;
    public Transform[] _spawnPoints;
    public LineType _lineType;
    public Vector3 _endPos;
    public Vector3 _secondStartPosition;
    public Vector3 _lineImageOffSet;
    public Vector3 _endRotation;

    private float _lineIndex;
    private float _progress;
    private Wave _wave;
    private Vector3 _startPos;
    private Vector3 _startRotation;
    private float currentTime = 0f;
    private float _rotation;

    
    /// <summary>
    /// The last three progress samples, used to spot the frame where progress peaks at 1. Zero
    /// means a slot is still empty.
    /// </summary>
    private float _pr_01;
    private float _pr_02;
    private float _pr_03;
    private bool _firstTrip = true;

    // Use this for initialization
    void Start() {
        _wave = GameObject.FindObjectOfType<Wave>();
        _startPos = transform.position;
        // This is computed before _time is made positive, so a negative _time spins the line the
        // other way: _time -4 gives -90 degrees per second with a 4 second period.
        _rotation = 360f / _time;
        _time = Mathf.Abs(_time);

        if (_lineType == LineType.Rotating || _lineType == LineType.HalfRotating)
        {
            if(_isPlayerLine == false)
            {
                // Only non-player rotating lines record their start angle and shift the LineImage
                // child. A player line gets _startRotation from MovePlayerLineInPosition.
                _startRotation = transform.eulerAngles;
                GetComponentInChildren<LineImage>().gameObject.transform.position += _lineImageOffSet;
            }
        }
        else if(_lineType == LineType.HomeMobile)
        {
            // HomeMobile moves in local space, so its start is re-read as a local position.
            _startPos = transform.localPosition;
        }
    }

    void FixedUpdate() {        

        if (_move)
        {
            currentTime += Time.deltaTime;
            currentTime %= _time;
            _progress = currentTime / _time;
            // This is a triangle wave over one period: raw 0.25 gives 0.5, 0.5 gives 1, and 0.75
            // gives 0.5. So the line goes from start to end and back every _time seconds.
            _progress = (Mathf.Abs(_progress - Mathf.Floor(_progress + 0.5f)) * 2);

            if (_firstTrip == true)
            {          
                if(_secondStartPosition.x != 0 || _secondStartPosition.y != 0)
                {
                    if(_pr_01 == 0)
                    {
                        _pr_01 = _progress;
                        
                    } else if (_pr_02 == 0)
                    {
                        _pr_02 = _progress;
                    }
                    else
                    {
                        _pr_03 = _progress;

                       

                        // When the middle sample is the highest, progress has just turned at 1 and
                        // the line has reached _endPos.
                        if (_pr_01 < _pr_02 && _pr_02 > _pr_03)
                        {
                            _firstTrip = false;

                            float _p = 0f;                           

                            if(_endPos.x != _startPos.x)
                            {
                                // This is the fraction of the span left between the second start
                                // and the end, measured on x, or on y if x doesn't change. Start x
                                // 0, end x 10 and second x 6 give 0.4, so _time 5 becomes 2 and
                                // the speed stays 4 units per second. Scaling currentTime keeps
                                // the same point in the cycle.
                                _p = Mathf.Abs((_endPos.x - _secondStartPosition.x)) / Mathf.Abs((_endPos.x - _startPos.x));
                            }
                            else if (_endPos.y != _startPos.y)
                            {
                                _p = Mathf.Abs((_endPos.y - _secondStartPosition.y)) / Mathf.Abs((_endPos.y - _startPos.y));
                            }
                            _time *= _p;
                            currentTime *= _p;
                        }

                        _pr_01 = _pr_02;
                        _pr_02 = _pr_03;

                    }
                }               
            }

            if (_firstTrip == true)
            {
                if (_lineType == LineType.Mobile)
                {
                    transform.position = Vector3.Lerp(_startPos, _endPos, _progress);
                } else if (_lineType == LineType.Rotating)
                {
                    // Makes one full turn every _time seconds.
                    transform.Rotate(0, 0, _rotation * Time.deltaTime);
                }
                else if (_lineType == LineType.HalfRotating)
                {
                    transform.eulerAngles = Vector3.Lerp(_startRotation, _endRotation, _progress);
                }
                else if(_lineType == LineType.HomeMobile)
                {
                    transform.localPosition = Vector3.Lerp(_startPos, _endPos, _progress);
                }
            } else
            {
                // After the first trip, only the two sliding types are driven here, now between
                // _secondStartPosition and _endPos.
                if (_lineType == LineType.Mobile)
                {
                    transform.position = Vector3.Lerp(_secondStartPosition, _endPos, _progress);
                }
                else if (_lineType == LineType.HomeMobile)
                {
                    transform.localPosition = Vector3.Lerp(_secondStartPosition, _endPos, _progress);
                }
            }
                
        }
    }    

    public void IncreaseLineCount()
    {
        _wave.LineCount += 1;
    }

    public void Destroy()
    {
        // The line is removed from the Wave's list before the object is destroyed.
        _wave.LineList.Remove(this);
        Destroy(gameObject);
    }

    public void RotateInPosition()
    {
        StartCoroutine(MovePlayerLineInPosition());
    }

    public void SetPositionZero()
    {
        if(_lineType == LineType.HalfRotating)
        {
            StartCoroutine(SetPositionZeroCoroutine());
        }
    }

    public IEnumerator MovePlayerLineInPosition()
    {
        // Looked up here as well, so this works even when called before Start.
        _wave = GameObject.FindObjectOfType<Wave>();
        float i = 0;
        // Rotates to z 72.5 over 0.75 seconds. The new _startRotation is also one end of the
        // HalfRotating swing.
        float rate = 1 / .75f;

        Vector3 _currentRotation = transform.eulerAngles;
        _startRotation = new Vector3(0, 0, 72.5f);
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            transform.eulerAngles = Vector3.Lerp(_currentRotation, _startRotation, i);
            yield return null;
        }

        // Motion resumes only after the Wave reports StartGame.
        while(_wave.StartGame == false)
        {
            yield return null;
        }

        _move = true;
    }

    public IEnumerator SetPositionZeroCoroutine()
    {
        float i = 0;
        float rate = 2;
        Vector3 _currentRotation;
        // Stops motion and turns to z 90 over half a second (rate 2). _move is not set back to
        // true.
        _move = false;

        if (transform.eulerAngles.z <= 180f)
        {
            _currentRotation = transform.eulerAngles;
        }
        else
        {
            // Angles above 180 become negative so the lerp takes the short way: 350 becomes -10
            // and turns 100 degrees up to 90 instead of 260 degrees down.
            _currentRotation = new Vector3(0, 0, transform.eulerAngles.z - 360f);
        }

        while (i < 1)
        {
            i += Time.deltaTime * rate;
            transform.eulerAngles = Vector3.Lerp(_currentRotation, new Vector3(0, 0, 90), i);
            yield return null;
        }

        // Clearing the clock makes the next movement start at the beginning of the cycle.
        _progress = 0f;
        currentTime = 0f;
    }

    public float LineIndex { get { return _lineIndex; }  set { _lineIndex = value; } }
}

/*
 * Moves a projectile in a straight line from where it was at Start to EndPosition, taking
 * SpeedTime seconds, in FixedUpdate. Any trigger contact starts its Destroy animation, and
 * StopMoving freezes it in place.
 */
using UnityEngine;

public class CannonBall : MonoBehaviour
{

    private float _progress;
    private float _speedTime = 2.2945f;
    private Vector3 _startPos, _endPos;
    private bool _move = true;

    void Start()
    {

        _startPos = transform.position;

    
    }

    void FixedUpdate()
    {
        // Progress keeps growing even while stopped, and Lerp clamps above 1, so the ball rests at
        // its end point. With the default 2.2945 s, it is halfway after about 1.15 s.
        _progress += Time.deltaTime / _speedTime;
        if (_move)
        {
            transform.position = Vector3.Lerp(_startPos, _endPos, _progress);
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        GetComponent<Animator>().SetTrigger("Destroy");
    }

    public void StopMoving(){

        _move = false;
    
    }

    public Vector3 EndPosition
    {
        get
        {
            return _endPos;
        }
        set
        {
            _endPos = value;
        }
    }

    public float SpeedTime
    {
        get
        {
            return _speedTime;
        }
        set
        {
            _speedTime = value;
        }
    }

}

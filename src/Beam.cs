/*
 * Animates a laser beam by scaling it along local x. Start runs Grow, which stretches the beam
 * toward x scale 50, keeps the impact sphere at the far end and, past 35% of the growth, raycasts
 * from that end to record a hit point. A trigger contact with a border, enemy or layer-12 object
 * stops Grow and parks the sphere. Update counts down the shooting time, then Disappear shrinks
 * the beam, lets the parent Cannon fire again and destroys the parent Laser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Beam : MonoBehaviour
{
    private RaycastHit2D _hit;

    public Transform _farEnd;
    public GameObject _sphere;
    private float _timeGrow = 0.75f;
    private float _timeDisappear = 0.75f;

    /// <summary>
    /// Handle to the Grow coroutine, kept so a trigger hit can stop the growth early.
    /// </summary>
    private Coroutine _co;
    private float _timeLaserIsShooting;
    private bool _disappear;

    void Start()
    {
        _co = StartCoroutine(Grow());
    }

    void Update()
    {
        if(!_disappear)
        {
            // The countdown starts from whatever TimeLaserIsShooting was given. Disappear sets
            // _disappear before its first yield, so it is started only once.
            _timeLaserIsShooting -= Time.deltaTime;

            if(_timeLaserIsShooting <= 0)
            {
                _sphere.GetComponent<Animator>().SetBool("Collision", false);
                StartCoroutine(Disappear());
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if ( other.gameObject.tag == "BorderCollider" || other.gameObject.tag == "Enemy")
        {
            StopCoroutine(_co);
            // Retract time follows the current length: x scale 50 gives 0.75 × 2 = 1.5 s, and x
            // scale 25 gives 0.75 s.
            _timeDisappear = _timeGrow * (transform.localScale.x / 25);
            // Uses the hit point recorded by the raycast in Grow.
            _sphere.transform.position = new Vector3(_hit.point.x, _hit.point.y, 1);
            _sphere.GetComponent<Animator>().SetBool("Collision", true);
        }
        else if (other.gameObject.layer == 12)
        {
            StopCoroutine(_co);
            _timeDisappear = _timeGrow * (transform.localScale.x / 25);
            _sphere.transform.localPosition = new Vector3(3.794f, 0.012f, 1);
            _sphere.GetComponent<Animator>().SetBool("Collision", true);
        }
    }

    IEnumerator Disappear()
    {
        float _t = 0;
        float _rate = 1f / _timeDisappear;
        // Shrinks only x, down to 0.1, over _timeDisappear seconds.
        Vector3 _endScale = new Vector3(0.1f, transform.localScale.y, 1);
        Vector3 _startScale = transform.localScale;
        _disappear = true;

        if(FindObjectOfType<DifficultyTester>())
            FindObjectOfType<DifficultyTester>().Restart();

        while (_t < 1f)
        {
            _t += Time.deltaTime * _rate;
            transform.localScale = Vector3.Lerp(_startScale, _endScale, _t);
            _sphere.transform.position = _farEnd.position;
            yield return null;
        }

        // Once the shrink ends, a Cannon and a Laser must exist among the parents.
        transform.GetComponentInParent<Cannon>().GetComponent<Animator>().SetTrigger("CeaseFire");
        transform.GetComponentInParent<Cannon>().EnableFire = true;
        Destroy(transform.GetComponentInParent<Laser>().gameObject);
    }

    IEnumerator Grow()
    {
        float _t = 0;
        // 0.5 / 0.75 ≈ 0.667 per second, so a full grow to 50 takes 1.5 s and raycasting begins
        // after about 0.53 s.
        float _rate = 0.5f / _timeGrow;
        Vector3 _endScale = new Vector3(50, transform.localScale.y, 1);
        Vector3 _startScale = transform.localScale;

        while (_t < 1)
        {
            _t += Time.deltaTime * _rate;
            transform.localScale = Vector3.Lerp(_startScale, _endScale, _t);
            _sphere.transform.position = _farEnd.position;

            if (_t > 0.35f)
            {
                // The raycast repeats each frame while the stored hit point has x 0, so the first
                // hit with a non-zero x is kept.
                if (_hit.point.x == 0)
                {
                    Vector2 _direction = new Vector2(_farEnd.position.x - transform.position.x, _farEnd.position.y - transform.position.y);
                    _hit = Physics2D.Raycast(_farEnd.transform.position, _direction, Mathf.Infinity, 17);
                }
            }
            yield return null;
        }
    }

    public float TimeLaserIsShooting { get => _timeLaserIsShooting; set => _timeLaserIsShooting = value; }
    /// <summary>
    /// Setting this to true stops the countdown in Update.
    /// </summary>
    public bool Dissapear { get => _disappear; set => _disappear = value; }
}

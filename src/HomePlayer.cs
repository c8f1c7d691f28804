/*
 * Reacts to 2D trigger contacts on the home screen. On any hit it plays Destroy on its parent's
 * Animator and stops the parent Dash, then handles what it hit, either a Dash or a Laser. It also
 * spawns new dash copies on the EnemyLine above it, like HomeDash but without the portal case.
 */
using UnityEngine;

public class HomePlayer : MonoBehaviour
{
    public GameObject _dashToSpawn;
    private EnemyLine _myLine;

    void Start()
    {
        _myLine = GetComponentInParent<EnemyLine>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // These two steps run for every contact, including colliders that are neither a Dash nor a
        // Laser.
        GetComponentInParent<Animator>().SetTrigger("Destroy");
        GetComponentInParent<Dash>().move = false;

        if (other.GetComponentInParent<Dash>())
        {
            Dash _dashScript = other.GetComponentInParent<Dash>();

            // A portal dash is first turned into a normal dash with fixed start and end points and
            // a time of 4.7, then destroyed like any other.
            if(_dashScript._dashType == DashType.Portal)
            {
                _dashScript._dashType = DashType.Normal;
                _dashScript._endPosition = new Vector3(0.26f, 0f, 0f);
                _dashScript._startPosition = new Vector3(4.4275f, 0f, 0f);
                _dashScript.time = 4.7f;
            }
            _dashScript.StartToDestroy();
            _dashScript.move = false;

        }
        else if (other.GetComponentInParent<Laser>())
        {
            other.GetComponentInParent<Animator>().SetTrigger("Destroy");
            other.GetComponentInParent<Cannon>().GetComponent<Animator>().SetTrigger("CeaseFire");
            // After a laser is hit, its cannon plays CeaseFire and has EnableFire set to true.
            other.GetComponentInParent<Cannon>().EnableFire = true;
        }
    }

    public void SpawnNewDash(float time, float speed, Vector3 startPosition, Vector3 endPosition, Vector3 rotation)
    {
        GameObject _dash = Instantiate(_dashToSpawn);
        _dash.transform.parent = _myLine.gameObject.transform;
        _dash.transform.localPosition = startPosition;
        _dash.transform.eulerAngles = rotation;

        Dash _dashScript = _dash.GetComponent<Dash>();
        _dashScript._speed = speed;
        _dashScript.time = time;
        _dashScript._endPosition = endPosition;
    }
}

/*
 * Spawns copies of a dash prefab under a line chosen in Start, giving each copy its start point,
 * rotation, speed, time and end point.
 */
using UnityEngine;

public class HomeDash : MonoBehaviour
{
    public GameObject _dashToSpawn;
    private GameObject _myLine;

    void Start()
    {
        // Portal dashes parent new copies to the scene's SpwnLineWorld_4 object; any other type
        // uses the EnemyLine above this object.
        if(GetComponentInParent<Dash>()._dashType == DashType.Portal)
        {
            _myLine = FindObjectOfType<SpwnLineWorld_4>().gameObject;
        }
        else
        {
            _myLine = GetComponentInParent<EnemyLine>().gameObject;
        }
    }

    public void SpawnNewDash(float time, float speed, Vector3 startPosition, Vector3 endPosition, Vector3 rotation)
    {
        GameObject _dash = Instantiate(_dashToSpawn);
        _dash.transform.parent = _myLine.gameObject.transform;
        // Set after parenting, so startPosition is read relative to the line.
        _dash.transform.localPosition = startPosition;
        _dash.transform.eulerAngles = rotation;

        Dash _dashScript = _dash.GetComponent<Dash>();
        _dashScript._speed = speed;
        _dashScript.time = time;
        _dashScript._endPosition = endPosition;
    }
}

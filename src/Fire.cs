/*
 * Spawns Flame children at this object's position. After an optional delay of waitTime seconds it
 * fires once, then again every launchTime seconds, giving each flame the movement string, scale
 * time and end point.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{

    public GameObject flame;
    public float launchTime;
    public float waitTime;

    public float endX;
    public float endY;

    public float moveTime;
    public float scaleTime;

    public string movement;

    private Vector3 startPos;
    private Vector3 endPos;

    private float timer;
    private bool wait;
    private bool firstLaunch = true;

    // Use this for initialization
    void Start()
    {
        timer = launchTime;

        startPos = transform.position;
        // The end point keeps this object's z.
        endPos = new Vector3(endX, endY, transform.position.z);

        if (waitTime > 0)
        {
            wait = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (wait)
        {
            // waitTime is used up as it counts down, so the delay applies only once.
            waitTime -= Time.deltaTime;

            if (waitTime <= 0)
            {
                wait = false;
            }
        }

        if (wait)
        {
            return;
        }

        if (firstLaunch)
        {
            firstLaunch = false;
            InstantiateFire();
        }

        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            timer = launchTime;
            InstantiateFire();
        }
    }

    void InstantiateFire()
    {
        GameObject _flame = Instantiate(flame, transform.position, Quaternion.identity) as GameObject;
        // Each flame is parented here, and its Move and Growth coroutines run on this Fire rather
        // than on the flame.
        _flame.transform.parent = transform;
        Flame _scriptFlame = _flame.GetComponent<Flame>();

        _scriptFlame.Launch(movement, scaleTime, endPos);
        StartCoroutine(_scriptFlame.Move(startPos, endPos, moveTime));
        StartCoroutine(_scriptFlame.Growth(scaleTime));

    }
}

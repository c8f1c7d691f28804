/*
 * Positions the world previews behind the world selector. At Start, world 0 is placed left of
 * world 1 by one 5.625-unit step per unlocked world, and start x positions are saved for
 * WorldPanelController's scaling. Update then keeps world 0 a single step left of world 1.
 */
using UnityEngine;

public class SimulationWorld : MonoBehaviour
{
    public GameObject[] world;
    public float[] _worldStartPosition;

    private void Start()
    {
        world[0].transform.position = world[1].transform.position -new Vector3 (5.625f * (GameManager._unlockedWorld-1) ,0f, 0f);


        _worldStartPosition = new float[world.Length];

        for(int i=0; i < world.Length; i++)
        {
            _worldStartPosition[i] = world[i].transform.position.x;
        }

    }
    private void Update()
    {
        world[0].transform.position = world[1].transform.position - new Vector3(5.625f, 0f, 0f);
    }

    /// <summary>
    /// Puts the focused world at the origin and every other world at x 11; _focus must be a valid
    /// index into world.
    /// </summary>
    public void SetPosition(int _focus)
    {
        foreach(GameObject _w in world)
        {
            if(_w != world[_focus])
            {
                _w.transform.position = new Vector3(11f, 0f, 0f);
            }
            else
            {
                world[_focus].transform.position = new Vector3(0f, 0f, 0f);
            }
        }
    }

    public void Move(Vector2 _position)
    {
        transform.position = _position;
    }
}

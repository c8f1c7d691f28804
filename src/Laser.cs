/*
 * Removes its own GameObject whenever Destroy is called on it.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{

    public void Destroy()
    {
        Destroy(gameObject);
    }

}

/*
 * Empty component that HomeDash finds by type to parent portal dashes.
 */
using UnityEngine;

public class SpwnLineWorld_4 : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}

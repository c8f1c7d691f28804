/*
 * Holds the filled dot and check mark that ProgressController turns on for each world.
 */
using UnityEngine;

public class HomeProgress : MonoBehaviour
{
    public GameObject _fullDot, _check;
}

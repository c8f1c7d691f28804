/*
 * Holds the inspector-assigned animators for the wave progress dots.
 */
using UnityEngine;

public class Progress : MonoBehaviour
{
    public Animator[] _waveDots;
}

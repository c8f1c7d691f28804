/*
 * Holds only a circle radius set in the inspector; it has no behaviour.
 */
using UnityEngine;

public class LineImage : MonoBehaviour {

    public float circleRadius;
}

/*
 * Has no behaviour; RequireComponent keeps a Dash on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(Dash))]
public class MutantDash : MonoBehaviour {



}

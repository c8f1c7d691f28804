using UnityEngine;

/// <summary>
/// Holds no behaviour; the empty Start and Update do nothing.
/// </summary>
public class SxDashPiece : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

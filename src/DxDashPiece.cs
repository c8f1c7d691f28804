using UnityEngine;

/// <summary>
/// Marker used to find the right subpiece.
/// </summary>
public class DxDashPiece : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

/// <summary>
/// Marker used by ChildDash to find its centre animation piece.
/// </summary>
public class CnAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

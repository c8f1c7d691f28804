using UnityEngine;

/// <summary>
/// Barrel part of a cannon.
/// </summary>
public class Howitzer : MonoBehaviour {

	//This transform represents where cannon ball go
	public Transform _endPoint;
}

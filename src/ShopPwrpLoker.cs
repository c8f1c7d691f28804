using UnityEngine;

/// <summary>
/// Component with no behavior yet; its Start and Update do nothing.
/// </summary>
public class ShopPwrpLoker : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

/// <summary>
/// Hands the corona's end-of-animation back to the parent Dash.
/// </summary>
public class CurveCorona : MonoBehaviour {

  

    // Called from Animation event
    public void DestroyCorona()
    {
        // This must stay under a Dash in the hierarchy, or the lookup finds nothing.
        GetComponentInParent<Dash>().Destroy();
    }
}

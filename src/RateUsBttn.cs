using UnityEngine;

/// <summary>
/// Opens the store page and marks the rating as "Rated" in memory only; no save or analytics here.
/// </summary>
public class RateUsBttn : MonoBehaviour
{
    public void OpenStore()
    {
        string _OS = null;

        _OS = GameManager._playStoreLink;

        Application.OpenURL(_OS);
        GameManager._rateUs = "Rated";
    }
}

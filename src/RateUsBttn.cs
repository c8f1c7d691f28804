/*
 * Opens the store page and records the rate answer as Rated.
 */
using UnityEngine;

public class RateUsBttn : MonoBehaviour
{
    public void OpenStore()
    {
        Application.OpenURL(GameManager._playStoreLink);
        GameManager._rateUs = "Rated";
    }
}

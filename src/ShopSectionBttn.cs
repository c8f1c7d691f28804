/*
 * On Awake, resizes and moves this button's rect only when the stored screen ratio is "9:18".
 */
using UnityEngine;

public class ShopSectionBttn : MonoBehaviour {

    void Awake()
    {
        if (GameManager._screenRatio == "9:18")
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(470, 120);
            GetComponent<RectTransform>().localPosition = new Vector2(-235, 0);

        }
    }
}

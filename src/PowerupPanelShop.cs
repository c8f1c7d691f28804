/*
 * Holds references to a lock message text and a title transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupPanelShop : MonoBehaviour {

    public Text _lockMessage;
    public RectTransform _title;

}

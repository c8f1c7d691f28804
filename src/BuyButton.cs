using UnityEngine;
using UnityEngine.UI;

/*
 * This class was made to set the amount of money and the quantity of powerups of an specific iten.
 */
public class BuyButton : MonoBehaviour {

    /// <summary>
    /// _powerUps is the 1-based powerup id that AlertPanel converts to an array slot.
    /// </summary>
    public int _quantity;
    public int _powerUps;
    public int _price;

    private void Start()
    {
        GetComponentInChildren<Text>().text = _price.ToString();

        // Greys out the button on load when the balance cannot cover the price.
        if (GameManager.userMoney < _price)
        {
            GetComponent<Button>().interactable = false;
        }

    }
    /// <summary>
    /// Call the alert that will say how much will cost the selected powerups.
    /// </summary>
    public void OpenAlert()
    {
        // Opens the alert only if the balance still covers the price, as a second guard alongside
        // the disabled state.
        if(GameManager.userMoney >= _price)
            FindObjectOfType<AlertPanel> ().Appear (_quantity, _price, _powerUps);
    }

    public int Price
    {
        get
        {
            return _price;
        }
    }
}

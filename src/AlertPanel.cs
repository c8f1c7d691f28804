using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

/*
 * This class was made to ask the user to confirm the purchase of a powerup pack.
 * It shows the quantity and the cost of the selected pack.
 */
public class AlertPanel : MonoBehaviour {

    /// <summary>
    /// Holds the pending purchase between Appear and Confirm, so Confirm charges exactly what was
    /// shown.
    /// </summary>
    public Text _quantity;
    public Text _cost;

    public GameObject[] _powerups;
    public Button _yesBttn;
    public Button _noBttn;
    public Button _coverBttn;

    private int _amountToPay;
    private int _qntToReceive;
    private int _powerUpsType;

    /// <summary>
    /// Activate the animations and show the selected powerup, its quantity and its cost.
    /// </summary>
    public void Appear(int _qnt, int _price, int _pu)
    {
        GetComponent<Animator>().SetTrigger("Appear");
        // The cover panel is looked up by name, so a scene object named exactly "Cover Panel" must
        // exist or this throws.
        GameObject.Find("Cover Panel").GetComponent<Animator>().SetTrigger("Appear");
        _quantity.text = "x" + _qnt.ToString();
        _qntToReceive = _qnt;
        _cost.text = _price.ToString();
        _amountToPay = _price;

        // The powerup id _pu is 1-based while the icon array and _powerUpsQnt are 0-based. For
        // example, _pu 2 shows _powerups[1] and later credits slot 1.
        for(int i = 0; i < _powerups.Length; i++)
        {
            if(i == (_pu - 1))
            {
                _powerups[i].SetActive(true);
            }
            else
            {
                _powerups[i].SetActive(false);
            }
        }

        _powerUpsType = _pu - 1;

        _yesBttn.interactable = true;
        _noBttn.interactable = true;
        _coverBttn.interactable = true;
    }

    /// <summary>
    /// Used by button in the UI, to charge the corresponding price and update the Inventory's numbers.
    /// </summary>
    public void Confirm()
    {
        // Money is checked again at confirm time because the balance may have changed since the
        // alert opened. If it is short, nothing is charged or credited.
        if (GameManager.userMoney >= _amountToPay)
        {
            GameManager._powerUpsQnt[_powerUpsType] += _qntToReceive;
            // Inventory is credited before money is taken, and both happen within this single
            // call.
            FindObjectOfType<Money>().DecreaseValue (_amountToPay);
            FindObjectOfType<InventoryController>().UpdateNumber();
            //BI
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "gold", _amountToPay, "pw_"+(_powerUpsType+1).ToString(), _qntToReceive.ToString() );
        }

        // Disables every shop button the new balance can no longer afford. Buttons are only ever
        // disabled here, never re-enabled.
        BuyButton[] _bttns = FindObjectsOfType<BuyButton>();

        foreach (BuyButton item in _bttns)
        {
            if (GameManager.userMoney < item.Price)
            {
                 item.GetComponent<Button>().interactable = false;
            }
        }

    }

}

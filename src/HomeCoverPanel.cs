/*
 * Runs a shared cover overlay behind the home-screen popups. Appear shows the cover, opens the
 * popup named by a string key and remembers that key. Disappear closes the popup matching the
 * stored key, then hides the cover and turns its Button off. The key "Option" plays the cover's
 * "Menu" trigger instead of "Appear". An unknown key still shows the cover but opens no popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeCoverPanel : MonoBehaviour
{
    public Animator _arcadePopup, _optionPnl, _ratePopup;
    public Button _arcBttn;
    public GameObject _hmrgBttn, _clsBttn;

    /// <summary>
    /// Key from the last Appear call. It is null until then, so Disappear before any Appear matches
    /// no case and only hides the cover.
    /// </summary>
    private string _activeElement;


    /// <summary>
    /// Closing the Rate popup this way counts as choosing "Later", so it resets the session counter
    /// and is logged.
    /// </summary>
    public void Disappear()
    {
        switch (_activeElement)
        {
            case "Daily":
                FindObjectOfType<DailyReward>().ClosePopup();
                break;
            case "Arcade":
                _arcadePopup.SetTrigger("Disappear");
                _arcBttn.interactable = true;
                break;
            case "Option":
                _hmrgBttn.SetActive(true);
                _clsBttn.SetActive(false);
                _optionPnl.SetTrigger("Close");
                break;
            case "Rate":
                _ratePopup.SetTrigger("Disappear");
                FindObjectOfType<HomeManager>().RateUsAction("Later");
                break;
        }

        GetComponent<Animator>().SetTrigger("Disappear");
        GetComponent<Button>().interactable = false;
    }

    public void Appear(string _elmnt)
    {
        GetComponent<Button>().interactable = true;

        if (_elmnt == "Option")
        {
            GetComponent<Animator>().SetTrigger("Menu");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("Appear");
        }

        switch (_elmnt)
        {
            case "Arcade":
                _arcadePopup.GetComponent<Animator>().SetTrigger("Appear");
                // Turns the arcade popup's first child Button on here; Disappear turns _arcBttn
                // back on separately.
                _arcadePopup.GetComponentInChildren<Button>().interactable = true;
                break;
            case "Daily":
                FindObjectOfType<DailyReward>().Appear();
                break;
            case "Rate":
                _ratePopup.GetComponent<Animator>().SetTrigger("Appear");
                break;
            case "Option":
                _optionPnl.SetTrigger("Open");
                break;
        }

        // Stored last, so the next Disappear closes whichever popup this call opened.
        _activeElement = _elmnt;
    }

}

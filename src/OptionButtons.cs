using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound toggle; the two icons are always kept in opposite states.
/// </summary>
public class OptionButtons : MonoBehaviour
{
    public GameObject _soundOn, _soundOff;

    private void Start()
    {
        if (AudioManager._soundOn == true)
        {
            _soundOn.SetActive(true);
            _soundOff.SetActive(false);
        }
        else
        {
            _soundOff.SetActive(true);
            _soundOn.SetActive(false);
        }
    }

    public void TurnOn_Off_Sound()
    {
        // Flips the global flag that AudioManager reads; nothing here saves it.
        AudioManager._soundOn = !AudioManager._soundOn;

        if (AudioManager._soundOn == true)
        {
            _soundOn.SetActive(true);
            _soundOff.SetActive(false);
        }
        else
        {
            _soundOff.SetActive(true);
            _soundOn.SetActive(false);
        }
    }

}

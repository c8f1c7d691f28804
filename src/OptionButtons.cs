/*
 * Keeps the sound on and off icons matched to AudioManager._soundOn, at Start and after each
 * toggle, with exactly one of the two icons active.
 */
using UnityEngine;
using UnityEngine.UI;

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
        // Flips the global flag that AudioManager reads, and saves it with the user data.
        AudioManager._soundOn = !AudioManager._soundOn;
        // Saving comes after the flip, so the stored value is the new one.
        FindObjectOfType<GameManager>().SaveUserDataOnMemory();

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

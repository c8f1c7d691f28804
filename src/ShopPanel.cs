/*
 * Sets up the shop. It opens the power-up tab, then finds three power-up panels by name and shows
 * each as unlocked or locked by comparing its index with GameManager._powerUpUnlocked.
 * OpenPowerUps and OpenOthers switch tabs by toggling the two panels and the buttons' "Active"
 * animator flags.
 */
using UnityEngine;
using SVGImporter;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
    public GameObject _powerUpPanel, _othersPanel;
    public Animator _powerUpButton, _othersButton;

    private PowerupPanelShop[] _panels = new PowerupPanelShop[3];

    void Start()
    {
        // GameObject.Find skips inactive objects, so the named panels must be active when they are
        // looked up below.
        OpenPowerUps();

        _panels[0] = GameObject.Find("PuwerUp_01 Panel").GetComponent<PowerupPanelShop>();
        _panels[1] = GameObject.Find("PuwerUp_02 Panel").GetComponent<PowerupPanelShop>();
        _panels[2] = GameObject.Find("PuwerUp_03 Panel").GetComponent<PowerupPanelShop>();

        for (int i = 0; i < _panels.Length; i++)
        {
            // Panel i counts as unlocked once _powerUpUnlocked is at least i+1; with a value of 1
            // only the first panel is unlocked.
            if(GameManager._powerUpUnlocked >= i+1)
            {
                foreach (ShopPwrpLoker _lokers in _panels[i].GetComponentsInChildren<ShopPwrpLoker>())
                {
                    _lokers.gameObject.SetActive(false);                    
                }
                // Unlocked panels hide their lockers and lock message and move their title to the
                // origin.
                _panels[i]._title.localPosition = new Vector3(0f, 0f, 0f);
                _panels[i]._lockMessage.gameObject.SetActive(false);

            }
            else
            {

                foreach (ShopPwrpLoker _lokers in _panels[i].GetComponentsInChildren<ShopPwrpLoker>())
                {
                    _lokers.gameObject.SetActive(true);
                }

                // Locked panels hide their buy buttons and fade their badge images to 0.7 alpha.
                foreach (BuyButton _button in _panels[i].GetComponentsInChildren<BuyButton>())
                {
                    _button.gameObject.SetActive(false);
                }

                foreach(ShopPwrpBadgeIcn _pwrpBadge in _panels[i].GetComponentsInChildren<ShopPwrpBadgeIcn>())
                {
                    foreach(SVGImage _img in _pwrpBadge.GetComponentsInChildren<SVGImage>())
                    {
                        _img.color = new Color(_img.color.r, _img.color.g, _img.color.b, 0.7f);
                    }
                }



                // Levels are shown one-based, so a stored unlock level of 4 reads as level 5.
                _panels[i]._lockMessage.text = "Unlock at level "+ (FindObjectOfType<GameManager>()._levelToUnlockPUs[i] + 1)+" of world 1";
            }
        }
    }

    public void OpenPowerUps()
    {
        _powerUpPanel.SetActive(true);
        _othersPanel.SetActive(false);
        _powerUpButton.SetBool("Active", true);
        _othersButton.SetBool("Active", false);
    }

    public void OpenOthers()
    {
        _powerUpPanel.SetActive(false);
        _othersPanel.SetActive(true);
        _powerUpButton.SetBool("Active", false);
        _othersButton.SetBool("Active", true);
    }
}

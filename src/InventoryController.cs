/*
 * Shows one inventory slot per unlocked power-up, shifts the money and slots sideways to fit them,
 * then fills in the power-up counts and the user's money.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryController : MonoBehaviour
{

    void Start()
    {
        if (GameManager._powerUpUnlocked > 0) {
            for (int i = 0; i < GameManager._powerUpUnlocked; i++) {
                _powerUps[i].SetActive(true);
            }

            // Offsets step by 75 local units per slot, e.g. with two unlocked the money moves 150
            // left and slot 1 moves 150 right.
            switch (GameManager._powerUpUnlocked) {
                case 1:
                    _money.transform.localPosition -= new Vector3(75f, 0f, 0f);
                    _powerUps[0].transform.localPosition += new Vector3(75f, 0f, 0f);
                break;
                case 2:
                    _money.transform.localPosition -= new Vector3(150f, 0f, 0f);
                    _powerUps[1].transform.localPosition += new Vector3(150f, 0f, 0f);
                break;
                case 3:
                    _money.transform.localPosition -= new Vector3(225f, 0f, 0f);
                    _powerUps[0].transform.localPosition -= new Vector3(75f, 0f, 0f);
                    _powerUps[1].transform.localPosition += new Vector3(75f, 0f, 0f);
                    _powerUps[2].transform.localPosition += new Vector3(225f, 0f, 0f);
                break;
            }
        }

        UpdateNumber();
    }

    public void UpdateNumber() {
        for (int i = 0; i < _powerUps.Length; i++) {
            // Passing true lets hidden slots get their counts too; GameManager._powerUpsQnt needs
            // one entry per slot.
            _powerUps[i].GetComponentInChildren<Text>(true).text = GameManager._powerUpsQnt[i].ToString();
        }

        _money.GetComponentInChildren<Text>().text = GameManager.userMoney.ToString();
    }

    public GameObject[] _powerUps;
    public GameObject _money;

}

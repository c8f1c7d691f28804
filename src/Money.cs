using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Money counter of a scene: changes the user's gold through GameManager, so it is saved, and
/// shows it.
/// </summary>
public class Money : MonoBehaviour
{
    public Text moneyText;//The number shown to the user

    private float _countTime = 0.5f;//Seconds the shown number takes to count to a new value

    private void Start()
    {
        moneyText.text = GameManager.userMoney.ToString();//The gold the user has when the scene opens
    }

    public void AddWavePrize(int _prize)//Called by the managers when a wave is won
    {
        int _from = GameManager.userMoney;
        FindObjectOfType<GameManager>().IncreaseUserMoney(_prize);
        UpdateMoney("Increase", _from, GameManager.userMoney);
    }

    public void DecreaseValue(int _value)//Called when the user spends gold
    {
        int _from = GameManager.userMoney;
        FindObjectOfType<GameManager>().DecreaseUserMoney(_value);
        UpdateMoney("Decrease", _from, GameManager.userMoney);
    }

    public void UpdateMoney(string _type, int _from, int _to)//Counts the shown number from one value to the other
    {
        // A count still running is replaced, so the last value asked for is the one that stays.
        StopAllCoroutines();
        StartCoroutine(CountMoney(_type, _from, _to));
    }

    IEnumerator CountMoney(string _type, int _from, int _to)
    {
        int _difference = Mathf.Abs(_to - _from);
        float _time = 0f;

        while (_time < _countTime)
        {
            int _step = (int)(_difference * (_time / _countTime));

            if (_type == "Increase")
            {
                moneyText.text = (_from + _step).ToString();
            }
            else if (_type == "Decrease")
            {
                moneyText.text = (_from - _step).ToString();
            }

            _time += Time.deltaTime;
            yield return null;
        }

        moneyText.text = _to.ToString();
    }
}

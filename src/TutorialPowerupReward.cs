/*
 * Shows only the reward object that matches a 1-based power-up number and hides all others. A
 * number outside the range hides every one.
 */
using UnityEngine;

public class TutorialPowerupReward : MonoBehaviour
{
    public GameObject[] _powerUps;

    public void ActiveReward(int _reward)
    {
        for(int i = 0; i < _powerUps.Length; i++)
        {
            if (i + 1 == _reward)
                _powerUps[i].SetActive(true);
            else
                _powerUps[i].SetActive(false);
        }
    }
}

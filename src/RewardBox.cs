/*
 * Plays the flash and reward animations on each call. Only the first call also asks DailyReward to
 * load a video.
 */
using UnityEngine;

public class RewardBox : MonoBehaviour
{
    public Animator _reward, _flash;

    private bool _frstApprd;

    public void ShowFlash()
    {
        _flash.SetTrigger("Appear");

        if(_frstApprd == false)
        {
            _reward.SetTrigger("Appear");
            FindObjectOfType<DailyReward>().LoadVideo();
            _frstApprd = true;
        }
        else if(_frstApprd == true)
        {
            _reward.SetTrigger("Appear");
        }
    }

}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos: says whether one is ready for a placement, shows it and, when it is watched to
/// the end, gives the reward it was checked for (gold or an arcade life).
/// </summary>
public class AdManager : MonoBehaviour
{
    public static int _adReward = 20;//Gold coins that a watched video gives

    public string _gameId = "YOUR_UNITY_ADS_GAME_ID";
    public List<string> _videoPlacements = new List<string>() { "rewardedVideo" };//Rewarded video placements, tried in order

    private RewardType _rewardType;//What the next video gives
    private AdPlacement _adPlacement;//Where the next video was offered
    private string _placementToShow;//The ready placement that will be shown

    private void Awake()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(_gameId);
        }
    }

    /// <summary>
    /// Remembers what the next video rewards and where it was offered, and answers whether one of
    /// the placements has a video ready.
    /// </summary>
    public bool CheckIfAdIsReady(RewardType _type, AdPlacement _placement)
    {
        _rewardType = _type;
        _adPlacement = _placement;
        _placementToShow = null;

        foreach (string _videoPlacement in _videoPlacements)
        {
            if (Advertisement.IsReady(_videoPlacement))
            {
                _placementToShow = _videoPlacement;
                return true;
            }
        }

        return false;
    }

    public void PlayAds()//Called by the ad buttons
    {
        if (_placementToShow == null)
        {
            return;
        }

        ShowOptions _options = new ShowOptions();
        _options.resultCallback = HandleShowResult;
        Advertisement.Show(_placementToShow, _options);
    }

    /// <summary>
    /// Draws a new order for the video placements (called when the arcade starts).
    /// </summary>
    public void SortList()
    {
        for (int i = _videoPlacements.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            string _placement = _videoPlacements[i];
            _videoPlacements[i] = _videoPlacements[j];
            _videoPlacements[j] = _placement;
        }
    }

    private void HandleShowResult(ShowResult _result)
    {
        // Only a video watched to the end gives its reward.
        if (_result != ShowResult.Finished)
        {
            return;
        }

        GameManager _gm = FindObjectOfType<GameManager>();

        // Counted before the reward, whose saving keeps the count too.
        if (SceneManager.GetActiveScene().name == "Arcade")
        {
            GameManager._arcAdCount++;
        }
        else if (SceneManager.GetActiveScene().name == "Adventure")
        {
            GameManager._advAdCount++;
        }

        switch (_rewardType)
        {
            case RewardType.Gold:
                _gm.IncreaseUserMoney(_adReward);

                if (_adPlacement == AdPlacement.Daily)
                {
                    // The daily popup shows the gold of the day with the video's, and its video is
                    // watched once.
                    DailyReward _dailyReward = FindObjectOfType<DailyReward>();
                    _dailyReward._rewardText.text = "+" + (_dailyReward._rewardGold + _adReward).ToString();
                    _dailyReward._adsBanner.GetComponent<Button>().interactable = false;
                }
                else
                {
                    FindObjectOfType<GameOverPanel>().AddReward();
                }
                break;
            case RewardType.Life:
                _gm.SaveUserDataOnMemory();
                FindObjectOfType<ArcadeManager>().AddLives(1);
                FindObjectOfType<ArcadeRewardPopup>().VideoFinished();
                break;
        }

        _placementToShow = null;
    }
}

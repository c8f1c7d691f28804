/*
 * Runs the arcade reward popup: LoadReward opens it, shows either the rewarded-ad option or its
 * fallback, and rolls one random reward per slot. Each roll is applied at once to the
 * ArcadeManager's lives or power-up counts, and the power-up bar is refreshed to match.
 * VideoFinished hides the ad icon and text, and LoadNewLevel puts them back before handing control
 * to ArcadeManager to start the next level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SVGImporter;
using UnityEngine.Advertisements;

public class ArcadeRewardPopup : MonoBehaviour
{
    public ArcadeRewards[] _rewards;
    public GameObject _advElement;
    public GameObject _noAdvElement;
    public Button _adBttn;
    public Button[] _closeBttn;
    public Button _coverPanel;
    public GameObject _adText;
    public GameObject _adIcon;
    public GameObject _lifeIcon;
    /// <summary>
    /// Fixed at three entries and filled from _rewards in Start, so LoadReward relies on Start
    /// having already run.
    /// </summary>
    private Text[] _quantityTexts = new Text[3];
    private string _typeOfVideoReward;
    private string _typeOfPUReward;
    private bool _firstPowerupWasGiven;
    private float _lifeIconStartPos;

    void Start () {
        for (int i = 0; i < _rewards.Length; i++)
        {
            _quantityTexts[i] = _rewards[i]._quantityText;
        }

        // Saved so LoadNewLevel can move the life icon back after VideoFinished has moved it to x
        // = 0.
        _lifeIconStartPos = _lifeIcon.transform.localPosition.x;
    }
	
    public void LoadReward() {
        GetComponent<Animator>().SetTrigger("Open");

        bool _adIsReady = FindObjectOfType<AdManager>().CheckIfAdIsReady(RewardType.Life, AdPlacement.ArcadeRwrdPopup);

        // Only one of the two ad elements is active at a time, chosen by whether a Life ad is
        // ready for this placement.
        if (!_adIsReady) {
            _advElement.SetActive(false);
            _noAdvElement.SetActive(true);
        } else {
            _advElement.SetActive(true);
            _noAdvElement.SetActive(false);
            _adBttn.interactable = true;
        }

        for (int i = 0; i < _rewards.Length; i++) {
            RewardBadge _awardBadge = CalculateReward(i);
            for (int j = 0; j < _rewards[i]._badges.Length; j++) {
                // Badge enum value 1 (Life) lights badge 0, and so on; every other badge in the
                // slot is switched off.
                if ((int)_awardBadge - 1 == j) _rewards[i]._badges[j].SetActive(true);
                else _rewards[i]._badges[j].SetActive(false);
            }
        }

        // Close buttons and the cover panel are made interactable again each time the popup opens.
        foreach (Button b in _closeBttn)
        {
            b.interactable = true;
        }

        _coverPanel.interactable = true;
    }

    public void PlaySound() {
        FindObjectOfType<AudioManager>().Play_ArcadeReward(FindObjectOfType<ArcadeManager>().GetComponent<AudioSource>());
    }

    public void VideoFinished() {
        _adIcon.SetActive(false);
        // Only x changes; y and z are kept from the current position.
        _lifeIcon.transform.localPosition = new Vector3(0f, _lifeIcon.transform.localPosition.y, _lifeIcon.transform.localPosition.z);
        _adText.SetActive(false);
    }

    /// <summary>
    /// Rolls a badge from the unlocked power-up count, then a quantity, and applies it immediately
    /// rather than when the popup closes. Example with two power-ups unlocked: a roll of 50 falls
    /// in 23 to 64, giving Slowdown; a second roll of 75 gives 2 more Slowdown charges.
    /// </summary>
    private RewardBadge CalculateReward(int j) {
        RewardBadge _badge = RewardBadge.Life;
        // Integer Random.Range excludes its upper bound, so rolls run 1 to 100. One unlocked gives
        // 22% Life and 78% Slowdown; two give 22/42/36 with Explosion; three give 22/30/26/22 with
        // Shield; any other count keeps Life.
        int _ordinalSort = Random.Range(1, 101);

        switch (GameManager._powerUpUnlocked) {
            case 1:
                if (_ordinalSort <= 22) {
                    _badge = RewardBadge.Life;
                } else {
                    _badge = RewardBadge.Slowdown;
                }
                break;
            case 2:
                if (_ordinalSort <= 22) {
                    _badge = RewardBadge.Life;
                } else if (_ordinalSort > 22 && _ordinalSort <= 64) {
                    _badge = RewardBadge.Slowdown;
                } else {
                    _badge = RewardBadge.Explosion;
                }
                break;
            case 3:
                if (_ordinalSort <= 22) {
                    _badge = RewardBadge.Life;
                } else if (_ordinalSort > 22 && _ordinalSort <= 52) {
                    _badge = RewardBadge.Slowdown;
                } else if (_ordinalSort > 52 && _ordinalSort <= 78) {
                    _badge = RewardBadge.Explosion;
                } else {
                    _badge = RewardBadge.Shield;
                }
                break;
            default:
                break;
        }

        int _sort = Random.Range(1, 101);
        int _reward = 0;
        ArcadeManager _ltMngr = FindObjectOfType<ArcadeManager>();

        // Lives come as 1, 2 or 3 with 80%, 15% and 5% chance; power-ups below use 70%, 20% and
        // 10%.
        if (_badge == RewardBadge.Life) {
            if (_sort <= 80) {
                _reward = 1;
            } else if (_sort > 80 && _sort <= 95) {
                _reward = 2;
            } else {
                _reward = 3;
            }

            _ltMngr.AddLives(_reward);
        } else {
            if (_sort <= 70) {
                _reward = 1;
            } else if (_sort > 70 && _sort <= 90) {
                _reward = 2;
            } else {
                _reward = 3;
            }

            // Enum value - 2 indexes _puQnt (Life is 1), so Slowdown maps to slot 0.
            _ltMngr._puQnt[(int)_badge - 2] += _reward;
            PowerUp _pwUp = FindObjectOfType<PowerUp>();
            // The power-up button and its circle are revealed only on the first power-up this
            // popup hands out.
            if (!_firstPowerupWasGiven) {
                _firstPowerupWasGiven = true;
                _pwUp._button.SetActive(true);
                _pwUp._rightCircle.SetActive(true);
            }

            // Rewrites every slot's count and enables or disables it, so a slot with zero stays
            // unusable.
            for (int i = 0; i < _pwUp._puNumber.Length; i++) {
                _pwUp._puNumber[i].GetComponentInChildren<Text>().text = _ltMngr._puQnt[i].ToString();
                if (_ltMngr._puQnt[i] <= 0) {
                    _pwUp.DisablePowerup(i + 1, false);
                } else {
                    _pwUp.EnablePowerup(i + 1);
                }

                // Slots from index 1 up that are still locked show their locker, e.g. with two
                // unlocked only slot 2 shows locker 1.
                if (GameManager._powerUpUnlocked < i + 1 && i >= 1) {
                    _pwUp._powerUpLocker[i - 1].SetActive(true);
                    _pwUp._puBadgesBttn[i - 1].interactable = true;
                    _pwUp._lockIcon[i - 1].GetComponent<SVGImage>().color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }

        // The label shows what was already added, not a pending amount.
        _quantityTexts[j].text = "+" + _reward.ToString();

        return _badge;
    }

    public void LoadNewLevel() {
        FindObjectOfType<ArcadeManager>().LoadNewLevel();
        _adIcon.SetActive(true);
        _lifeIcon.transform.localPosition = new Vector3(_lifeIconStartPos, _lifeIcon.transform.localPosition.y, _lifeIcon.transform.localPosition.z);
        _adText.SetActive(true);
    }

    public void ShowAdvertisement() {
        FindObjectOfType<AdManager>().PlayAds();
    }
}

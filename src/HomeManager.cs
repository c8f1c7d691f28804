/*
 * Drives the home screen. On Start it may show one prompt, either the rate popup or the Facebook
 * alert. OpenScene handles menu choices: it records first visits, logs GameAnalytics design
 * events, and either plays the transition panel or loads Adventure directly. RateUsAction stores
 * the rate answer and is also called by HomeCoverPanel when the rate popup is dismissed.
 * _quickDisappear is static, so it survives into the next scene, where HomeTransitionPanel reads
 * it.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class HomeManager : MonoBehaviour
{
    public static bool _quickDisappear = false;
    private GameManager _gm;
    public bool _FBPopupHint;
    /// <summary>
    /// Static, so only the first OpenScene call in the whole run logs FirstScene. Later calls, even
    /// after this scene reloads, log SceneVisit.
    /// </summary>
    static bool _firstSceneSawn = false;
    bool _popupClld = false;

    private void Awake()
    {
        // Set in Awake so the Wave has its manager type before Start methods run.
        FindObjectOfType<Wave>().MyManagerType = ManagerType.HomeManager;
    }
    void Start()
    {
        _gm = FindObjectOfType<GameManager>();

        // The rate popup shows once world 1 progress passes 8 if never answered, or after a Later
        // answer when the session count is exactly 10. For example, Later with 11 sessions does
        // not match.
        if (((GameManager._rateUs == "None" && GameManager._worldData["world_1"] > 8 && !_popupClld) || ((GameManager._rateUs == "Later" && GameManager._numOfSession == 10 && !_popupClld))))
        {
            FindObjectOfType<HomeCoverPanel>().Appear("Rate");
            _popupClld = true;
        }

        // The Facebook alert needs world 1 progress above 3, no linked account and no earlier
        // alert. It is skipped if the rate popup was shown just above.
        if (GameManager._FBPopupAppeared == false && GameManager._worldData["world_1"] > 3 && GameManager._isFacebookLinked == false && !_popupClld)
        {
            GameObject.Find("FB Cover").GetComponent<Animator>().SetTrigger("Appear");
            GameObject.Find("FB Alert Popup").GetComponent<Animator>().SetTrigger("Appear");
            _FBPopupHint = true;
            _popupClld = true;
        }

    }

    public void OpenScene(string _scene)
    {
        switch (_scene)
        {
            case "Arcade":
                // A locked Arcade only shows the explanation popup and returns, so nothing is
                // logged and no scene loads.
                if (GameManager._worldData["world_1"] < _gm._levelToUnlockArcade)
                {
                    FindObjectOfType<HomeCoverPanel>().Appear("Arcade");
                    return;
                }
                break;
            case "Shop":
                if (GameManager._shopHasOpened == false)
                {
                    GameManager._shopHasOpened = true;
                    // Recording the first visit stops UIAdapter from showing this button's
                    // attention badge next time.
                    GameManager._saveDataOnMry = true;
                }
                break;
            case "Levels":
                if (GameManager._replayLevelsHasOpened == false)
                {
                    GameManager._replayLevelsHasOpened = true;
                    GameManager._saveDataOnMry = true;
                }
                break;
        }

        if (GameManager._isFirstSession)
        {
            if (_firstSceneSawn == false)
            {
                GameAnalytics.NewDesignEvent(GameManager._frstSession + ":FirstScene:" + _scene);
                _firstSceneSawn = true;
            }
            else
            {
                GameAnalytics.NewDesignEvent(GameManager._frstSession + ":SceneVisit:" + _scene);
            }
        }
        else
        {
            if ((_scene == "Arcade" && GameManager._worldData["world_1"] >= _gm._levelToUnlockArcade) || _scene != "Arcade")
            {
                GameAnalytics.NewDesignEvent("PlayerAction:SceneVisit:" + _scene);
            }
        }


        // Every scene except Adventure goes through HomeTransitionPanel, whose Load later calls
        // GameManager.LoadScene with the stored name.
        if (_scene != "Adventure")
        {
            _quickDisappear = true;
            FindObjectOfType<HomeTransitionPanel>().Appear(_scene);
        }
        else
        {
            _quickDisappear = false;
            _gm.LoadScene(_scene);
        }

    }

    public void OpenContactUs()
    {
        Application.OpenURL("https://contact.example/to/form");
    }

    public void RateUsAction(string _string)
    {
        GameManager._rateUs = _string;
        // Any answer resets the counter, so after Later the Start check waits for the count to be
        // 10 again.
        GameManager._numOfSession = 0;
        _gm.SaveUserDataOnMemory();

        if (_string == "Rated")
        {
            Application.OpenURL(GameManager._playStoreLink);
        }

        GameAnalytics.NewDesignEvent(GameManager._plyAct + ":RateUs:" + _string);
    }

    /// <summary>
    /// Static access to _quickDisappear, read by HomeTransitionPanel.Start.
    /// </summary>
    public static bool QuickDisappear
    {
        get
        {
            return _quickDisappear;
        }

        set
        {
            _quickDisappear = value;
        }
    }
}

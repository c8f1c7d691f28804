/*
 * Drives the in-game bar for three power-ups numbered 1 to 3. Power-ups 1 and 2 act on the Wave's
 * dashes, and power-up 3 spawns a shield on the Player. Counts come from ArcadeManager._puQnt in
 * arcade scenes and from the static GameManager._powerUpsQnt otherwise. Each use decrements the
 * count, relabels the badge and dims it at zero. The same component runs the power-up tutorial:
 * TransitionPanel calls StartTutorial, a use in tutorial mode ends the step through OnClick, and
 * TutrialReward followed by UnlockPowerUp grants the new power-up and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class PowerUp : MonoBehaviour
{
    public Text _tutorialInfoPanel;
    public Text _rewardText;
    public GameObject _shieldPref, _rightCircle, _button;
    /// <summary>
    /// Power-up n sits at index n-1, except in _powerUpLocker, _infoLockedPUs, _puArrows and
    /// _lockIcon, which hold only power-ups 2 and 3, at index n-2.
    /// </summary>
    public GameObject[] _powerups, _puNumber, _powerUpLocker, _infoLockedPUs, _puArrows, _lockIcon;
    public Button[] _puBadgesBttn;

    private bool _tutorial, _isArcade;
    private PlayerManager _pm;
    private Animator _anim;
    private WorldManager _wm;
    private int _powerUpUnloked;
    private ArcadeManager _am;
    /// <summary>
    /// Filled in Start from _puNumber, which must therefore hold at most three entries.
    /// </summary>
    private Text[] _puTexts = new Text[3];
    /// <summary>
    /// Open state of the lock info panels for power-ups 2 and 3 (0 closed, 1 open). It flips only
    /// at the end of OpenMessage or CloseMessage.
    /// </summary>
    private int[] _arrowIsOpen = new int[2];
    /// <summary>
    /// Set when a normal-mode use lowers a count. OnClick saves user data once when the panel
    /// closes, then clears it.
    /// </summary>
    private bool _updatePwQntInMemory;

    /// <summary>
    /// Static, so it survives scene loads. A tutorial use arms it, and the next normal-mode use
    /// reads it to log whether the player picked the power-up that this level unlocks.
    /// </summary>
    private static bool _trackPlayerAction;
    private bool _pwTutShopOpnd; //players opens the shop during the powerup tutorial

    private void Awake()
    {
        if (FindObjectOfType<ArcadeManager>())
        {
            _isArcade = true;
            _am = FindObjectOfType<ArcadeManager>();
        }

        // The toggle button and its circle are hidden while nothing is unlocked, and in arcade
        // mode.
        if(GameManager._powerUpUnlocked == 0 || _isArcade)
        {
            _button.SetActive(false);
            _rightCircle.SetActive(false);
        }
    }

    void Start()
    {
        _pm = FindObjectOfType<PlayerManager>().gameObject.GetComponent<PlayerManager>();
        _anim = GetComponent<Animator>();

        //Get powerup's text
        for (int i = 0; i < _puNumber.Length; i++)
        {
            _puTexts[i] = _puNumber[i].GetComponentInChildren<Text>();
        }

        // Only story mode reads WorldManager and the stored counts here. Empty power-ups are
        // dimmed but their buttons stay clickable.
        if (!_isArcade)
        {
            _wm = FindObjectOfType<WorldManager>();
            _tutorial = _wm.Tutorial;

            for (int i = 0; i < _puTexts.Length; i++)
            {
                _puTexts[i].text = GameManager._powerUpsQnt[i].ToString();

                if (GameManager._powerUpsQnt[i] <= 0)
                   DisablePowerup(i + 1);
            }
        }


        //Locked powerup
        if (GameManager._powerUpUnlocked < 3)
        {
            DisablePowerup(3);
            _puNumber[2].GetComponentInChildren<Text>().enabled = false;
            _powerUpLocker[1].SetActive(true);
            _lockIcon[1].GetComponent<SVGImporter.SVGImage>().color = new Color(1, 1, 1, 1);

            if (GameManager._powerUpUnlocked < 2)
            {
                DisablePowerup(2);
                _puNumber[1].GetComponentInChildren<Text>().enabled = false;
                _powerUpLocker[0].SetActive(true);
                _lockIcon[0].GetComponent<SVGImporter.SVGImage>().color = new Color(1, 1, 1, 1);
            }
        }
    }

    public void OnClick()
    {
        // Outside the tutorial the button toggles the Open state and pauses PlayerManager while
        // the panel is open. In the tutorial it ends the step instead, allowing a launch and
        // locking the button.
        if (!_tutorial)
        {
            bool _open = !_anim.GetBool("Open");
            _anim.SetBool("Open", _open);

            if (_open)
                _pm.enabled = false;
            else
            {
                if (_updatePwQntInMemory)
                {
                    FindObjectOfType<GameManager>().SaveUserDataOnMemory();
                    _updatePwQntInMemory = false;
                }

                _pm.enabled = true;
            }
        }
        else
        {
            _pm.canLaunch = true;
            _button.GetComponent<Button>().interactable = false;
            _anim.SetInteger("Tutorial", 0);
            _anim.SetTrigger("CloseTutorial");
        }
    }

    public void UsePowerUp(int _powerUp)
    {
        bool anyPowerup = false;

        // Valid numbers are 1 to 3. anyPowerup records whether the effect actually ran, and the
        // accounting below relies on it.
        switch (_powerUp)
        {
            case 1:
                if (_isArcade && _am._puQnt[_powerUp - 1] > 0 && FindObjectOfType<Wave>().DashList.Count > 0)
                {
                    FindObjectOfType<Wave>().SlowDownDash();
                    anyPowerup = true;
                }
                else if(!_isArcade)
                {
                    // && binds tighter than ||, so tutorial mode fires the slow-down even with a
                    // zero count or no dashes present.
                    if(GameManager._powerUpsQnt[_powerUp - 1] > 0 && FindObjectOfType<Wave>().DashList.Count > 0 || _tutorial)
                    {
                        FindObjectOfType<Wave>().SlowDownDash();
                        anyPowerup = true;
                    } 
                }
                break;
            case 2:
                // A locked power-up only toggles its lock info panel and returns before any count
                // is touched. The lock check is skipped during the tutorial.
                if (GameManager._powerUpUnlocked < 2 && !_tutorial)
                {
                    OpenPowerupLockedMessage(2);
                    return;
                }
                else if (_isArcade && _am._puQnt[_powerUp - 1] > 0 && FindObjectOfType<Wave>().DashList.Count > 0)
                {
                    FindObjectOfType<Wave>().BombDash();
                    anyPowerup = true;
                }
                else if (!_isArcade)
                {
                    if (_tutorial || GameManager._powerUpsQnt[_powerUp - 1] > 0 && FindObjectOfType<Wave>().DashList.Count > 0)
                    {
                        FindObjectOfType<Wave>().BombDash();
                        anyPowerup = true;
                    }
                }
                break;
            case 3:
                if (GameManager._powerUpUnlocked < 3 && !_tutorial)
                {
                    OpenPowerupLockedMessage(3);
                    return;
                }
                else if (_isArcade && _am._puQnt[_powerUp - 1] > 0 && !FindObjectOfType<Player>().ShiedIsActive)
                {
                    anyPowerup = true;
                    InstantiateShield();
                }
                else if (!_isArcade)
                {
                    // A shield is refused while the Player already has one, except in tutorial
                    // mode, where the || lets it through.
                    if (GameManager._powerUpsQnt[_powerUp - 1] > 0 && !FindObjectOfType<Player>().ShiedIsActive || _tutorial)
                    {
                        anyPowerup = true;
                        InstantiateShield();
                    }
                }
                break;
        }

        if(_isArcade)
        {
            if (anyPowerup)
            {
                // Arcade mode spends only from ArcadeManager's counts and never marks data for
                // saving.
                _am._puQnt[_powerUp - 1]--;
                _puTexts[_powerUp - 1].text = _am._puQnt[_powerUp - 1].ToString();
                FindObjectOfType<AudioManager>().Play_PowerUp(GetComponent<AudioSource>(), _powerUp);

            }

            // Checked even when nothing fired, so a zero count dims the badge on any press.
            if (_am._puQnt[_powerUp - 1] <= 0)
            {
                DisablePowerup(_powerUp);
            }
        }
        else
        {
            // Tutorial uses are free: they play the sound but leave the stored count untouched.
            if(anyPowerup && !_tutorial)
            {
                GameManager._powerUpsQnt[_powerUp - 1]--;
                _puTexts[_powerUp - 1].text = GameManager._powerUpsQnt[_powerUp - 1].ToString();
                FindObjectOfType<AudioManager>().Play_PowerUp(GetComponent<AudioSource>(), _powerUp);
                _updatePwQntInMemory = true;
                // The event id carries the power-up number plus world, level and wave indices,
                // e.g. PowerupUsed:powerup_2:1:4:3.
                GameAnalytics.NewDesignEvent("PowerupUsed:powerup_" + _powerUp + ":" + _wm.WorldIndex + ":" + _wm.LevelIndex + ":" + _wm.WaveIndex );

                // Tracking stays on after a use that matches the power-up this level unlocks. Only
                // a non-matching use switches it off.
                if (_trackPlayerAction && FindObjectOfType<GameManager>()._levelToUnlockPUs[_powerUp - 1] == WorldManager._levelToPlay) //first activation of the correct powerup
                    GameAnalytics.NewDesignEvent(GameManager._plyAct + ":PwUsdTut:" + _powerUp);
                else if(_trackPlayerAction && FindObjectOfType<GameManager>()._levelToUnlockPUs[_powerUp - 1] != WorldManager._levelToPlay)  //first activation of a wrong powerup
                {
                    GameAnalytics.NewDesignEvent(GameManager._plyAct + ":PwNotUsdTut:" + _powerUp);

                    _trackPlayerAction = false;
                }
                    
            }
            else if(anyPowerup && _tutorial)
            {
                FindObjectOfType<AudioManager>().Play_PowerUp(GetComponent<AudioSource>(), _powerUp);
            }
            
            if (GameManager._powerUpsQnt[_powerUp - 1] <= 0 && !_tutorial)
            {
                DisablePowerup(_powerUp);
            }   
        }

        // Runs whatever anyPowerup is, so any press during a tutorial step closes that step and
        // arms the tracking.
        if (_tutorial)
        {
            _trackPlayerAction = true;
            OnClick();
        }
    }


    void InstantiateShield()
    {
        Player _pyr = FindObjectOfType<Player>();

        // The flag is set before the shield spawns. UsePowerUp reads this same flag to refuse a
        // second shield.
        _pyr.ShiedIsActive = true;
        GameObject _shield = Instantiate(_shieldPref, _pyr.transform.position , Quaternion.identity);
        _shield.transform.Rotate(new Vector3(0, 0, 90));
    }

    public void OpenPowerupLockedMessage(int _numberOfInfo)
    {
        // _numberOfInfo must be 2 or 3. The stored flag decides whether this press opens or closes
        // that panel.
        if(_arrowIsOpen[_numberOfInfo - 2] == 0)
        {
            StartCoroutine("OpenMessage", _numberOfInfo);
        }
        else
        {
            StartCoroutine("CloseMessage", _numberOfInfo);
        }
    }

    public IEnumerator OpenMessage(int _infoToActivate)
    {
        // A rate of 5 makes the animation last about 0.2 s. Lerp clamps t, so the last frame lands
        // exactly on width 1000 and arrow x -590.
        float _rate = 5f;
        float _t = 0f;
        RectTransform _myRect = _infoLockedPUs[_infoToActivate -2].GetComponent<RectTransform>();
        float _startingWidth = _myRect.rect.width;
        float _startingArrowXPosition = _puArrows[_infoToActivate - 2].transform.localPosition.x;

        _infoLockedPUs[_infoToActivate - 2].SetActive(true);
        // The arrow and badge buttons stay non-interactable during the animation, so the panel
        // cannot be toggled mid-way. Badges use index n-1, while the panel and arrow use n-2.
        _puArrows[_infoToActivate - 2].GetComponent<Button>().interactable = false;
        _puBadgesBttn[_infoToActivate - 1].interactable = false;
        while (_t < 1f)
        {
            _t += Time.deltaTime * _rate;
            _myRect.sizeDelta = (new Vector2(Mathf.Lerp(_startingWidth, 1000f, _t), _myRect.sizeDelta.y));
            _puArrows[_infoToActivate - 2].transform.localPosition = new Vector3(Mathf.Lerp(_startingArrowXPosition, -590f, _t), 0 , 0);
            yield return null;
        }

        _puArrows[_infoToActivate - 2].transform.Rotate(0, 0, 180);
        _arrowIsOpen[_infoToActivate - 2] = 1;
        _puArrows[_infoToActivate - 2].GetComponent<Button>().interactable = true;
        _puBadgesBttn[_infoToActivate - 1].interactable = true;
    }

    public IEnumerator CloseMessage(int _infoToClose)
    {
        float _rate = 5f;
        float _t = 0f;
        RectTransform _myRect = _infoLockedPUs[_infoToClose - 2].GetComponent<RectTransform>();
        float _startingWidth = _myRect.rect.width;
        float _startingArrowXPosition = _puArrows[_infoToClose - 2].transform.localPosition.x;

        _puArrows[_infoToClose - 2].GetComponent<Button>().interactable = false;
        _puBadgesBttn[_infoToClose - 1].interactable = false; 
        while (_t < 1f)
        {
            _t += Time.deltaTime * _rate;
            // Mirrors OpenMessage: it shrinks the panel to width 5 and moves the arrow back to x
            // -110.7, then hides the panel.
            _myRect.sizeDelta = (new Vector2(Mathf.Lerp(_startingWidth, 5f, _t), _myRect.sizeDelta.y));
            _puArrows[_infoToClose - 2].transform.localPosition = new Vector3(Mathf.Lerp(_startingArrowXPosition, -110.7f, _t), 0, 0);
            yield return null;
        }

        _puArrows[_infoToClose - 2].transform.Rotate(0, 0, 180);
        _infoLockedPUs[_infoToClose - 2].SetActive(false);
        _arrowIsOpen[_infoToClose - 2] = 0;
        _puArrows[_infoToClose - 2].GetComponent<Button>().interactable = true;
        _puBadgesBttn[_infoToClose - 1].interactable = true;
    }

    /// <summary>
    /// Prepares tutorial step 1, 2 or 3. Earlier power-ups are dimmed with their buttons disabled,
    /// later ones are hidden, and the taught one is enabled, unlocked and labelled with a count of
    /// 1.
    /// </summary>
    public void StartTutorial(int _powerUpsNumber)
    {
        if (_powerUpsNumber == 1)
        {
            _powerups[2].SetActive(false);
            _powerups[1].SetActive(false);
            _rightCircle.SetActive(true);
            _button.SetActive(true);
            EnablePowerup(1);
        }
        else if(_powerUpsNumber == 2)
        {
            _powerups[2].SetActive(false);
            DisablePowerup(1,true);
            EnablePowerup(2);
            _tutorialInfoPanel.text = "Click on the button to activate \n the <b>Explosion</b> power-up \n and explode one enemy";

            _powerUpLocker[0].SetActive(false);
            _puNumber[1].GetComponentInChildren<Text>().enabled = true;
            
        }
        else if (_powerUpsNumber == 3)
        {
            _tutorialInfoPanel.text = "Click on the button to activate \n the <b>Shield</b> power-up \n and protect the blue dash";
            DisablePowerup(1,true);
            DisablePowerup(2,true);
            EnablePowerup(3);

            _powerUpLocker[1].SetActive(false);
            _puNumber[2].GetComponentInChildren<Text>().enabled = true;
        }

        _puTexts[_powerUpsNumber - 1].text = "1";
        // The animator's Tutorial integer selects the step's animation, and OnClick resets it to
        // 0.
        _anim.SetInteger("Tutorial", _powerUpsNumber);
    }

    /// <summary>
    /// Restores what StartTutorial hid or disabled, re-enabling earlier power-ups only if the
    /// player still owns some. It then stores the number for UnlockPowerUp, blocks launching and
    /// plays the Reward animation.
    /// </summary>
    public void TutrialReward(int _powerUpNumber)
    {
        if (_powerUpNumber == 1)
        {
            _powerups[1].SetActive(true);
            _powerups[2].SetActive(true);
        }

        if(_powerUpNumber == 2)
        {
            _rewardText.text = "Here are others Explosions. If you need some more, you can find them in the Shop!";

            _powerups[2].SetActive(true);
            if( GameManager._powerUpsQnt[0] > 0 )
            {
                EnablePowerup(1);
            }
        }
        else if(_powerUpNumber == 3)
        {
            _rewardText.text = "Here are others Shields. If you need some more, you can find them in the Shop!";

            if (GameManager._powerUpsQnt[0] > 0 )
            {
                EnablePowerup(1);
            }

            if(GameManager._powerUpsQnt[1] > 0)
            {
                EnablePowerup(2);
            }
        }  

        _powerUpUnloked = _powerUpNumber;
        _pm.canLaunch = false;
        FindObjectOfType<TutorialPowerupReward>().ActiveReward(_powerUpNumber);
        _anim.SetTrigger("Reward");
    }

    public void UnlockPowerUp()
    {
        // Only a number above GameManager._powerUpUnlocked unlocks anything, so repeating the call
        // for the same number grants nothing.
        if(_powerUpUnloked > GameManager._powerUpUnlocked)
        {
            // Unlocking adds three uses, e.g. a count of 0 becomes 3. The tutorial is then marked
            // done and user data is saved.
            GameManager._powerUpsQnt[_powerUpUnloked - 1] += 3;
            _puTexts[_powerUpUnloked - 1].text = GameManager._powerUpsQnt[_powerUpUnloked - 1].ToString();
            GameManager._powerUpUnlocked = _powerUpUnloked;
            GameManager._powerupTutorial[_powerUpUnloked - 1] = true;

            
            FindObjectOfType<WorldManager>().Tutorial = false;
            _tutorial = false;
            
            _button.GetComponent<Button>().interactable = true;
            FindObjectOfType<GameManager>().SaveUserDataOnMemory();
        }

        // Logged on every call, even when the guard skipped the unlock. TransitionPanel sets the
        // shop flag before it calls this method.
        if(_pwTutShopOpnd)
            GameAnalytics.NewDesignEvent(GameManager._plyAct + ":PwTutorial:OpenShop:" + FindObjectOfType<TransitionPanel>().PowerUpsTutorialNumber);
        else
            GameAnalytics.NewDesignEvent(GameManager._plyAct + ":PwTutorial:NoShop:" + FindObjectOfType<TransitionPanel>().PowerUpsTutorialNumber);

        

        _anim.SetTrigger("CloseTutorial");
    }

    /// <summary>
    /// Undoes DisablePowerup: all child SVGs return to full alpha and the badge button becomes
    /// interactable.
    /// </summary>
    public void EnablePowerup(int _powerUpToActivate)
    {
        foreach(SVGImporter.SVGImage _puSVG in _powerups[_powerUpToActivate - 1].GetComponentsInChildren<SVGImporter.SVGImage>())
        {
            _puSVG.color = new Color(_puSVG.color.r, _puSVG.color.g, _puSVG.color.b, 1);
        }

        _puBadgesBttn[_powerUpToActivate - 1].interactable = true;
    }

    public void DisablePowerup(int _powerupToDeactivate, bool _disableBttn = false)
    {
        // Dimming lowers every child SVG to alpha 0.5. The button stays clickable unless
        // _disableBttn is true, and afterwards the count badge's own image is reset to alpha 1.
        foreach (SVGImporter.SVGImage _puSVG in _powerups[_powerupToDeactivate - 1].GetComponentsInChildren<SVGImporter.SVGImage>())
        {
            _puSVG.color = new Color(_puSVG.color.r, _puSVG.color.g, _puSVG.color.b, 0.5f);
        }

        if(_disableBttn)
            _puBadgesBttn[_powerupToDeactivate - 1].interactable = false;
        _puNumber[_powerupToDeactivate - 1].GetComponent<SVGImporter.SVGImage>().color = new Color(_puNumber[_powerupToDeactivate - 1].GetComponent<SVGImporter.SVGImage>().color.r,
                                                                                                   _puNumber[_powerupToDeactivate - 1].GetComponent<SVGImporter.SVGImage>().color.g,
                                                                                                   _puNumber[_powerupToDeactivate - 1].GetComponent<SVGImporter.SVGImage>().color.b, 1);

    }

    public void InstantiateNewWave()
    {
        _wm.InstantiateWave(false);
    }

    /// <summary>
    /// Restarts the same tutorial step with a fresh wave. The retry message overwrites the text
    /// StartTutorial set.
    /// </summary>
    public void Retry(int _powerupNumber)
    {
        StartTutorial(_powerupNumber);
        _wm.InstantiateWave(false);
        _tutorialInfoPanel.text = "Try again! Click on the button";
    }

    public bool ShopOpenedDuringTutorial { get => _pwTutShopOpnd; set => _pwTutShopOpnd = value; }
}

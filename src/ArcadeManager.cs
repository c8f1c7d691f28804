using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using SVGImporter;

/// <summary>
/// Drives the arcade mode: one WaveContainer per level, waves played in order, with score,
/// repositioning lives and power-up counts kept here while the scene runs.
/// </summary>
public class ArcadeManager : MonoBehaviour {
    [Header("Level of the world")]
    public WaveContainer[] _levels;

    [Header("Life & Progress")]
    public Text _scoreText;//Changes the level number above each barrel, at the bottom left corner.
    public Text _lifeQuantity;//The amount of reposition lives that the player has
    public Text _SCOREText;//The world map score text
    public Text _secondHintText;

    [Header("Botton left money icon")]
    public Money _money;//Keeps track of the user's money

    [Header("Other Stuff")]
    public TransitionPanel _transitionalPanel;//Panel that covers both panels of the game so the transition between them could be smoothly
    public int[] _puQnt = new int[3];//quantity of powerups that the player have
    public Image _backgroundFtr;
    public Image _foregroundFtr;
    public Image _normalFtr;
    public Image _header;
    public Image _leftCircle;
    public Image _rightCircle;
    public SVGImage[] _lastStepsProgress;
    public CharacterManager _charManager;//Keeps track of characters information

    private GameOverPanel _gameOverPanel;//Panel that appears when the player wins a wave, when it's out/lose on the last level, or lose on the replay mode
    private PauseElements _pauseElements;//Panel that appears when the game is paused
    private PowerUp _powerUp;//The container of powerups
    private PlayerManager playerManager;//Ball manager, takes care of the instantiation and everything
    private GameManager _gm;//Keeps track of game data and informations
    private Hint _hint;//Keeps track of hints within the game
    private bool startGame;//Says if the player can shoot or not
    private bool _stopWaveSpawning;//Says if a new wave should be instantiated or not
    private bool _isArcadeFinished;//Says if the player already won the whole arcade mode
    private int _waveNumber;//Says what waves of each level is being played
    private int life = 3;//Amount of repostioning lives the player have
    private int currentLevel;//Says what level is being played currently
    private int _lastWaveNumber;//Last wave of each level
    private int prizeForLevelProgression = 1;//Prize that the player will receive for each completed wave
    private int _score;//Keeps track of the wave that the player is currently on
    private int _lastLevel;
    private GameObject _wave;//Variable to instantiate new waves
    /// <summary>
    /// Tracks the wave where the most lives were lost in a row, reported to analytics on game over.
    /// wave_number is stored as score + 1.
    /// </summary>
    private Dictionary<string, int> _worseWave = new Dictionary<string, int> { { "wave_number", 0 }, { "life_lost", 0 } };
    /// <summary>
    /// Lives lost since the last won wave; reset to zero on every Win so only consecutive losses
    /// count.
    /// </summary>
    private int _lifeLost;
    /// <summary>
    /// Money snapshot taken in Start, so gold collected is reported as the difference from this
    /// value.
    /// </summary>
    private int _userMoneyAtLvlStart;
    private AudioManager _audioManager;

    private void Awake()
    {//First thing that will be called
        // A resumed session restores level, lives, score, wave and power-up counts; the flag is
        // cleared so a later scene load starts fresh.
        if (GameManager._resumeGame) //Get the information that was saved in the device
        {
            currentLevel = GameManager._gameStateData._levelNumber;
            life = GameManager._gameStateData._life;
            _score = GameManager._gameStateData._score;
            _waveNumber = GameManager._gameStateData._waveNumber;
            // This assigns the saved array itself, so later reward increments also change the
            // saved state object.
            _puQnt = GameManager._gameStateData._pwQnt;
            GameManager._resumeGame = false;
        } else currentLevel = 0;

        _transitionalPanel.gameObject.SetActive(true);
        // The transition panel is switched on first so its Animator can receive the trigger.
        _transitionalPanel.GetComponent<Animator>().SetTrigger("NoTutorial");
        _powerUp = FindObjectOfType<PowerUp>();
    }

    private void Start() {//Called in one frame after Awake
        playerManager = FindObjectOfType<PlayerManager>();
        _audioManager = FindObjectOfType<AudioManager>();
        _gm = FindObjectOfType<GameManager>();

        if (GameManager._selectedCharacterIndex != 0) {
            WorldManager.AssignCharacter(_powerUp._button.GetComponent<SVGImage>(), _foregroundFtr, _backgroundFtr, _header, _leftCircle, _rightCircle, _normalFtr, _SCOREText, _lastStepsProgress);
        }

        _gameOverPanel = FindObjectOfType<GameOverPanel>();
        _pauseElements = FindObjectOfType<PauseElements>();
        _hint = FindObjectOfType<Hint>();

        if (!GameManager._arcadeHasOpened) //Check if it's the first time that the user is opening the arcade mode
        {
            GameManager._arcadeHasOpened = true;
            _hint.SendHint("ArcadeFirst");
            GameManager._saveDataOnMry = true;
        }

        // Taken after Awake has restored state, so the gold report covers only this arcade
        // session.
        _userMoneyAtLvlStart = GameManager.userMoney;

        _scoreText.text = _score.ToString();
        _lifeQuantity.text = life.ToString();

        // The power-up bar is only restored once the score has passed the number of waves in the
        // first level, i.e. a resumed game past level one.
        if (_score >= _levels[0]._waves.Length)
        {
            _powerUp._button.SetActive(true);
            _powerUp._rightCircle.SetActive(true);
            for (int i = 0; i < _powerUp._puNumber.Length; i++)
            {
                _powerUp._puNumber[i].GetComponentInChildren<Text>().text = _puQnt[i].ToString();
                if (_puQnt[i] <= 0) {
                    _powerUp.DisablePowerup(i + 1, false);
                } else {
                    _powerUp.EnablePowerup(i + 1);
                }

                // Index 0 is never locked; for i = 1 and 2 the locker index is i - 1, so the
                // lockers array holds two entries.
                if (GameManager._powerUpUnlocked < i + 1 && i >= 1) {
                    _powerUp._powerUpLocker[i - 1].SetActive(true);
                    _powerUp._puBadgesBttn[i - 1].interactable = true;
                }
            }
        }

        // Must run after currentLevel is restored in Awake, otherwise a resumed game would use the
        // first level's wave count.
        _lastWaveNumber = _levels[currentLevel]._waves.Length - 1;
        _lastLevel = _levels.Length - 1;
        FindObjectOfType<AdManager>().SortList();
    }

    private void Update() {
        // Launching is enabled only after the spawned wave reports it is ready, and startGame is
        // cleared so this runs once per wave.
        if (startGame && FindObjectOfType<Wave>().StartGame) {
            startGame = false;
            playerManager.canLaunch = true;    
        }
    }

    /// <summary>
    /// Score counts waves won across all levels, not waves within the current level.
    /// </summary>
    public void Win()//Triggered in case the player win a wave
    {
        FindObjectOfType<Wave>().DestroyEnemies();
        _powerUp._button.GetComponent<Button>().interactable = true;
        _score++;
        
        _lifeLost = 0;

        // New record: stored, saved and sent as a design event tagged with the score.
        if (_score > GameManager._arcadeScore)//Check if the player reach a new record
        {
            GameManager._arcadeScore = _score;
            _gm.SaveUserDataOnMemory();
            GameAnalytics.NewDesignEvent("ArcadeScore:" + _score.ToString());
        }

        _scoreText.text = _score.ToString();
        _money.AddWavePrize(prizeForLevelProgression);
        
        // The last wave of a level stops spawning. Only after the final level is the arcade marked
        // finished. Earlier levels continue through the reward popup, which calls LoadNewLevel.
        if (_waveNumber == _lastWaveNumber)//Check if the level is over
        {
            _stopWaveSpawning = true;
            SyncOnlineScore();
            if (currentLevel >= _lastLevel) {
                _audioManager.Play_GameOver(GetComponent<AudioSource>(), "win");
                _gameOverPanel.Win("arcade");
                _isArcadeFinished = true;
                _gm.SendGoldCollected(GameManager.userMoney - _userMoneyAtLvlStart, "Arcade", "win");
            } 
        } else {
            _waveNumber++;
            _audioManager.Play_WaveWin(GetComponent<AudioSource>());
        }
    }

    public void Lost()//Triggered in case the player lose a wave
    {
        FindObjectOfType<Wave>().DestroyEnemies();
        // Life may go to zero or below; game over is checked with <= 0.
        life--;
        _lifeLost++;

        // Strictly greater, so on a tie the first wave to reach that count is kept.
        if (_lifeLost > _worseWave["life_lost"]) {
            _worseWave["wave_number"] = _score + 1;
            _worseWave["life_lost"] = _lifeLost;
        }

        _lifeQuantity.text = life.ToString();

        FindObjectOfType<PowerUp>()._button.GetComponent<Button>().interactable = true;

        if (life <= 0)//Check if the player ran out of lives
        {
            _gameOverPanel.Lost();
            _money.moneyText.text = string.Empty;//The money text will be refred in the Game Over Panel

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Arcade", _score);
            GameAnalytics.NewDesignEvent("WrstWave:" + GameManager.ConvertToIndex(_worseWave["wave_number"]) + ":" + GameManager.ConvertToIndex(_worseWave["life_lost"]));

            // Gold is only reported when the loss happens past the first wave of the level.
            if (_waveNumber > 0) {
                _gm.SendGoldCollected(GameManager.userMoney - _userMoneyAtLvlStart, "Arcade", "lost");
            }

            SyncOnlineScore();
        }
    }

    /// <summary>
    /// Records a new best score, then calls the statistics sync at most once every 60 seconds,
    /// measured from the stored last sync time.
    /// </summary>
    public void SyncOnlineScore() {
        if (_score > GameManager._arcadeScore)//Check if the player reach a new record
        {
            GameManager._arcadeScore = _score;
            _gm.SaveUserDataOnMemory();
        }

        double intervals = (System.DateTime.Now - GameManager._lastTimeSynced).TotalSeconds;

        if (intervals >= 60)
        {
            GameManager._lastTimeSynced = System.DateTime.Now;
            _gm.InGameStatisticsSync();
        }
    }

    public void LoadNewLevel()//Called in when a new wave should be opened and it will check what level should begin
    {
        // Incremented before use, so this must not be called after the final level or the index
        // runs past _levels.
        currentLevel++;

        // Always true after the increment, so the second hint shows on every new level.
        if (currentLevel > 0) {
            _hint.SendHint("ArcadeSecond");
            // Example: at score 14 the hint reads "NEXT REWARDS AT SCORE 24".
            _secondHintText.text = "NEXT REWARDS AT SCORE <b><color=#3498DBFF>" + (_score + 10).ToString() + "</color></b>";
        }

        _waveNumber = 0;
        _stopWaveSpawning = false;
        _lastWaveNumber = _levels[currentLevel]._waves.Length - 1;
        InstantiateNewWave();
    }

    public void InstantiateNewWave(bool _isFirstWave = false)//Called to instantiate new waves
    {
        // The first wave has no previous instance to destroy.
        if (!_isFirstWave) {
            Destroy(_wave);//Destroy the last instantiated wave
        }

        _wave = Instantiate(_levels[currentLevel]._waves[_waveNumber]);//Instantiate new wave
        _wave.transform.parent = gameObject.transform;//Set the parent because the new instantiate will be destroyed when the panel goes out of the screen
        _wave.GetComponent<Wave>().MyManagerType = ManagerType.ArcadeManager;
        startGame = true;
    }

    public bool StartGame {
        get { return startGame; }
        set { startGame = value; }
    }

    public int WaveNumber {
        get { return _waveNumber; }
    }

    public int LevelNumber {
        get { return currentLevel; }
    }

    public int Score {
        get { return _score; }
    }

    public int Life {
        get { return life; }
    }

    public bool StopWaveSpawning {
        get { return _stopWaveSpawning; }
        set { _stopWaveSpawning = value; }
    }

    public bool IsArcadeFinished {
        get { return _isArcadeFinished; }
        set { _isArcadeFinished = value; }
    }

    public void GameAction(string action)
    {
        switch (action)
        {
            case "continue":
                _pauseElements.Disappear();
                startGame = true;
                break;
            case "pause":
                // Pausing is only allowed while the player cannot move.
                if (!FindObjectOfType<Player>().CanMove)
                {
                    _pauseElements.Appear();
                    playerManager.canLaunch = false;
                    startGame = false;
                }
                break;
            default:
                break;
        }
    }

    public void AddLives(int _newLives) {
        life += _newLives;
        _lifeQuantity.text = life.ToString();
    }

    public void StartTutorial() {
        FindObjectOfType<PowerUp>().StartTutorial(currentLevel);
    }

    /// <summary>
    /// Shows the unlock popup when the score exactly equals one of the two milestones and that
    /// character is still locked. Returns false when nothing is shown, so the caller can continue
    /// another way.
    /// </summary>
    public bool OpenCharUnlockedPopup() {
        CharUnlockedPopup _charUnlkPopup = FindObjectOfType<CharUnlockedPopup>();
        int charIndex = 0;

        if (_score == GameManager._scoreToUnlkCharct[0] && !_charManager._characters[GameManager._arcadeCharList[0]]._isUnlocked) {
            charIndex = 0;
        } else if (_score == GameManager._scoreToUnlkCharct[1] && !_charManager._characters[GameManager._arcadeCharList[1]]._isUnlocked) {
            charIndex = 1;
        } else {
            return false;
        }

        _charUnlkPopup._charImage.vectorGraphics = _charManager._characters[GameManager._arcadeCharList[charIndex]]._charImage;
        _charUnlkPopup._charIndex = (int)_charManager._characters[GameManager._arcadeCharList[charIndex]]._name;
        _charUnlkPopup._text.text = "CONGRATULATIONS!\n You unlocked the <b>" + _charManager._characters[GameManager._arcadeCharList[charIndex]]._name + "</b>";
        _charUnlkPopup.GetComponent<Animator>().SetTrigger("Open");
        return true;
    }
}

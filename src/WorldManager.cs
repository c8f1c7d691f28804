using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

/// <summary>
/// Drives the adventure mode: the level to play of a world, its waves played in order, the lives,
/// the wave progress dots, the power-up tutorials and the progress saved when a level is won.
/// </summary>
public class WorldManager : MonoBehaviour {

    public static int _levelToPlay;//Level of the world that will be played, set by Home before loading the scene
    public static int _world = 1;//World that will be played, set by Home before loading the scene

    [Header("Levels of each world")]
    public LevelContainer[] _worlds;//One container a world: its levels, each with its waves

    [Header("Life & Progress")]
    public Text _txtLvlNumber;//Level number shown on the header
    public Text _lifeQuantity;//The amount of lives that the player has

    [Header("Botton left money icon")]
    public Money _money;//Keeps track of the user's money

    [Header("Other Stuff")]
    public TransitionPanel _transitionalPanel;//Panel that covers the game so the transitions could be smoothly
    public Image _backgroundFtr;
    public Image _foregroundFtr;
    public Image _normalFtr;
    public Image _header;
    public Image _leftCircle;
    public Image _rightCircle;
    public SVGImage[] _lastStepsProgress;

    private GameOverPanel _gameOverPanel;//Panel that appears when the player wins a level or runs out of lives
    private PauseElements _pauseElements;//Panel that appears when the game is paused
    private PowerUp _powerUp;//The container of powerups
    private PlayerManager _playerManager;//Ball manager, takes care of the launches
    private GameManager _gm;//Keeps track of game data and informations
    private Hint _hint;//Keeps track of hints within the game
    private Progress _progress;//Dots of the waves won in the level
    private AudioManager _audioManager;
    private bool _startGame;//Says if the player can shoot or not
    private bool _levelWon;//Says if the last wave of the level was won
    private bool _tutorial;//Says if the level starts with a power-up tutorial
    private bool _secPlayerTutorial;//Says if the level shows the first hints of the yellow ball
    private bool _isReplay;//Says if the level was already finished, so no progress is saved
    private bool _canLaunchBeforePause;//Says if the player could shoot when the game was paused
    private int _waveNumber;//Says what wave of the level is being played
    private int _life;//Amount of lives the player have
    private int _lastWaveNumber;//Last wave of the level
    private int _prizeForLevelProgression = 1;//Prize that the player will receive for each completed wave
    private GameObject _wave;//Variable to instantiate new waves

    private void Awake()
    {//First thing that will be called
        _gm = FindObjectOfType<GameManager>();
        _life = GameManager._startLifeNumber;

        // A resumed session restores lives and wave; level and world were restored by GameManager.
        if (GameManager._resumeGame) //Get the information that was saved in the device
        {
            _life = GameManager._gameStateData._life;
            _waveNumber = GameManager._gameStateData._waveNumber;
            GameManager._resumeGame = false;
        }

        // A level below the saved progress of the world was already won.
        _isReplay = _levelToPlay < GameManager._worldData["world_" + _world];

        // The power-ups are taught on their unlock levels of the first world, once.
        if (_world == 1)
        {
            for (int i = 0; i < _gm._levelToUnlockPUs.Length; i++)
            {
                if (_levelToPlay == _gm._levelToUnlockPUs[i] && !GameManager._powerupTutorial[i])
                {
                    _tutorial = true;
                }
            }

            _secPlayerTutorial = _levelToPlay == _gm._yellowFirstHintLvl && !_gm._yellowFirstHintSeen;
        }

        _transitionalPanel.gameObject.SetActive(true);
        // The transition panel is switched on first so its Animator can receive the trigger.
        if (_tutorial)
        {
            _transitionalPanel.LoadTutorial(_levelToPlay);
        }
        else
        {
            _transitionalPanel.GetComponent<Animator>().SetTrigger("NoTutorial");
        }
        _powerUp = FindObjectOfType<PowerUp>();
    }

    private void Start()
    {//Called in one frame after Awake
        _playerManager = FindObjectOfType<PlayerManager>();
        _audioManager = FindObjectOfType<AudioManager>();
        _gameOverPanel = FindObjectOfType<GameOverPanel>();
        _pauseElements = FindObjectOfType<PauseElements>();
        _hint = FindObjectOfType<Hint>();
        _progress = FindObjectOfType<Progress>();

        if (GameManager._selectedCharacterIndex != 0)
        {
            AssignCharacter(_powerUp._button.GetComponent<SVGImage>(), _foregroundFtr, _backgroundFtr, _header, _leftCircle, _rightCircle, _normalFtr, _txtLvlNumber, _lastStepsProgress);
        }

        _txtLvlNumber.text = (_levelToPlay + 1).ToString();
        _lifeQuantity.text = _life.ToString();
        _lastWaveNumber = _worlds[_world - 1]._waveContainer[_levelToPlay]._waves.Length - 1;

        // A resumed game shows the waves already won.
        for (int i = 0; i < _waveNumber; i++)
        {
            _progress._waveDots[i].SetTrigger("Active");
        }
    }

    private void Update()
    {
        // Launching is enabled only after the spawned wave reports it is ready. During a power-up
        // tutorial the power-up itself lets the player launch.
        if (_startGame && FindObjectOfType<Wave>().StartGame)
        {
            _startGame = false;
            if (!_tutorial)
            {
                _playerManager.canLaunch = true;
            }
        }
    }

    public void Win()//Triggered in case the player win a wave
    {
        Wave _currentWave = FindObjectOfType<Wave>();

        // Winning the tutorial's wave gives the power-up; the level then starts from its first wave.
        if (_tutorial)
        {
            _powerUp.TutrialReward(_transitionalPanel.PowerUpsTutorialNumber);
            _currentWave.DestroyEnemies();
            return;
        }

        _progress._waveDots[_waveNumber].SetTrigger("Active");
        _money.AddWavePrize(_prizeForLevelProgression);

        if (_waveNumber == _lastWaveNumber)//Check if the level is over
        {
            _levelWon = true;
            LevelCompleted();
        }
        else
        {
            _waveNumber++;
            _audioManager.Play_WaveWin(GetComponent<AudioSource>());
        }

        // Called last: the wave asks for the next one with the wave number and state set above.
        _currentWave.DestroyEnemies();
    }

    public void Lost()//Triggered in case the player lose a wave
    {
        Wave _currentWave = FindObjectOfType<Wave>();

        // A power-up tutorial costs no life: it is tried again.
        if (_tutorial)
        {
            _currentWave.DestroyEnemies();
            _powerUp.Retry(_transitionalPanel.PowerUpsTutorialNumber);
            return;
        }

        _life--;
        _lifeQuantity.text = _life.ToString();

        if (_life <= 0)//Check if the player ran out of lives
        {
            _gameOverPanel.Lost();
            _audioManager.Play_GameOver(GetComponent<AudioSource>(), "lost");
        }

        // With lives left the wave asks for the same wave again.
        _currentWave.DestroyEnemies();
    }

    /// <summary>
    /// Saves the progress of a level won for the first time, opens the next world after the last
    /// level of a world, and shows the win panel or the character unlocked by the world.
    /// </summary>
    private void LevelCompleted()
    {
        // Levels a world: 15 in the first one, 25 in the others, as GameManager counts them.
        int _worldLastLevel = _world == 1 ? 14 : 24;
        bool _worldFinished = _levelToPlay >= _worldLastLevel;
        string _nextWorld = "world_" + (_world + 1);

        _audioManager.Play_GameOver(GetComponent<AudioSource>(), "win");

        if (!_isReplay)
        {
            GameManager._worldData["world_" + _world] = _levelToPlay + 1;

            if (_worldFinished && GameManager._worldData.ContainsKey(_nextWorld))
            {
                GameManager._worldData[_nextWorld] = 0;
                GameManager._unlockedWorld = _world + 1;
            }

            _gm.SaveUserDataOnMemory();
        }

        if (_worldFinished && _isReplay)
        {
            _gameOverPanel.WorldWin("replay");
        }
        else if (_worldFinished)
        {
            OpenCharUnlockedPopup();
        }
        else
        {
            _gameOverPanel.Win(_isReplay ? "replay" : "play");
        }
    }

    /// <summary>
    /// Shows the adventure character that the finished world unlocks; closing the popup shows the
    /// world win panel, which is shown at once when the world unlocks no character.
    /// </summary>
    private void OpenCharUnlockedPopup()
    {
        if (GameManager._adventureCharList.Count <= _world)
        {
            _gameOverPanel.WorldWin("play");
            return;
        }

        Character _character = _gm._characterManager._characters[GameManager._adventureCharList[_world]];
        CharUnlockedPopup _charUnlkPopup = FindObjectOfType<CharUnlockedPopup>();

        _character._isUnlocked = true;
        _charUnlkPopup._charImage.vectorGraphics = _character._charImage;
        _charUnlkPopup._charIndex = (int)_character._name;
        _charUnlkPopup._text.text = "CONGRATULATIONS!\n You unlocked the <b>" + _character._name + "</b>";
        _charUnlkPopup.GetComponent<Animator>().SetTrigger("Open");
    }

    public void InstantiateWave(bool _isFirstWave)//Called to instantiate new waves
    {
        // The first wave has no previous instance to destroy.
        if (!_isFirstWave)
        {
            Destroy(_wave);//Destroy the last instantiated wave
        }
        else
        {
            // The yellow ball hints open with the level; PlayerManager closes them on its launch.
            if (_secPlayerTutorial)
            {
                _hint.SendHint("YellowFirst");
            }
            else if (_world == 1 && _levelToPlay == _gm._yellowSecHintLvl && !_gm._yellowSecHintSeen)
            {
                _hint.SendHint("YellowThird");
            }
        }

        _wave = Instantiate(_worlds[_world - 1]._waveContainer[_levelToPlay]._waves[_waveNumber]);//Instantiate new wave
        _wave.transform.parent = gameObject.transform;//Set the parent because the new instantiate will be destroyed when the panel goes out of the screen
        _wave.GetComponent<Wave>().MyManagerType = ManagerType.WorldManager;
        _startGame = true;
    }

    public void GameAction(string action)
    {
        switch (action)
        {
            case "continue":
                _pauseElements.Disappear();
                _startGame = true;
                // In a power-up tutorial only the power-up lets the player shoot, so that is kept.
                if (_tutorial)
                {
                    _playerManager.canLaunch = _canLaunchBeforePause;
                }
                break;
            case "pause":
                // Pausing is only allowed while the player cannot move.
                if (!FindObjectOfType<Player>().CanMove)
                {
                    _pauseElements.Appear();
                    _canLaunchBeforePause = _playerManager.canLaunch;
                    _playerManager.canLaunch = false;
                    _startGame = false;
                }
                break;
            case "rechargelife":
                // A life bought on the lost panel plays the lost wave again.
                _life = 1;
                _lifeQuantity.text = _life.ToString();
                InstantiateWave(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Colours the game UI with the active character: its footer art and its colour.
    /// </summary>
    public static void AssignCharacter(SVGImage _powerUpBttn, Image _foregroundFtr, Image _backgroundFtr, Image _header, Image _leftCircle, Image _rightCircle, Image _normalFtr, Text _text, SVGImage[] _lastStepsProgress)
    {
        Character _character = GameManager._activeCharacter;

        _foregroundFtr.sprite = _character._foreground;
        _backgroundFtr.sprite = _character._background;
        _leftCircle.sprite = _character._footerCircle;
        _rightCircle.sprite = _character._footerCircle;
        _header.color = _character._color;
        _normalFtr.color = _character._color;
        _text.color = _character._color;
        _powerUpBttn.color = _character._color;

        foreach (SVGImage _step in _lastStepsProgress)
        {
            _step.color = _character._color;
        }
    }

    public bool StartGame {
        get { return _startGame; }
        set { _startGame = value; }
    }

    public int WaveNumber {
        get { return _waveNumber; }
    }

    public int Life {
        get { return _life; }
    }

    public bool LevelWon {
        get { return _levelWon; }
    }

    public bool Tutorial {
        get { return _tutorial; }
        set { _tutorial = value; }
    }

    public bool SecPlayerTutorial {
        get { return _secPlayerTutorial; }
    }

    // Numbers as the analytics events write them: 1-based, two digits.
    public string WorldIndex {
        get { return GameManager.ConvertToIndex(_world); }
    }

    public string LevelIndex {
        get { return GameManager.ConvertToIndex(_levelToPlay + 1); }
    }

    public string WaveIndex {
        get { return GameManager.ConvertToIndex(_waveNumber + 1); }
    }
}

using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

/*
 * This class work similar to the class GameManager but with some reductions:
 *         Instead of generate random levels, it is preloaded in Lv. Containers to not change ever.
 *         Send information data to GameAnalytics to take note how long the user lasts in the tutorial.
 */
public class TutorialManager : MonoBehaviour {

    public enum Action { Play, Pause, Continue, RechargeLife, GiveReward, PlayNextLevel, LevelWon }                   //Possible actions

    [Header("Level of the world")]
    public WaveContainer[] _levels;                    //Levels from a world that will be used, added all of them in the inspector

    [Header("Animator for the progress bar")]
    public Animator[] waveDots;                    //Animators from the progress bar

    [Header("SVG Images for life bar")]
    public SVGImporter.SVGImage life_01;        //SVG images of the lives on the UI
    public SVGImporter.SVGImage life_02;        //SVG images of the lives on the UI
    public SVGImporter.SVGImage life_03;        //SVG images of the lives on the UI

    [Header("Bottom left money icon")]
    public Money _money;

    private GameObject _wave;

    private bool startGame;     //Allow the game to start
    private bool _levelWon;

    private int _waveNumber;    //Level number counter

    private int currentLevel;    //World number counter

    private int _lastWaveNumber;

    /// <summary>
    /// Amount passed to AddWavePrize for each wave won.
    /// </summary>
    private int prizeForLevelProgression = 1;               //Prize given when the user win a wave from a level
    private int life = 3;

    private TutorialInfoPanel _tutorialPanel;

    private Level level;
    private PlayerManager playerManager;

    // Use this for initialization
    void Start()
    {

        playerManager = FindObjectOfType<PlayerManager>();
        _tutorialPanel = FindObjectOfType<TutorialInfoPanel>();
        // The tutorial always starts the player's money at 0.
        GameManager.userMoney = 0;
        _money.moneyText.text = GameManager.userMoney.ToString();
        // The last wave index is for level 0 at start and is recalculated when Win moves on to
        // level 1.
        _lastWaveNumber = _levels[currentLevel]._waves.Length - 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (startGame && FindObjectOfType<Wave>().StartGame)
        {
            startGame = false;

            // Launching is only enabled automatically in the second level. In the first level it
            // is left as is.
            if(currentLevel == 1)
            {
                playerManager.canLaunch = true;
            }

        }
    }

    /// <summary>
    /// In charge of all logic that should happen when a player already won all the waves of the current level.
    /// </summary>
    public void Win()
    {
        // Lights the progress dot for the wave just won. waveDots needs at least as many entries
        // as the level has waves.
        waveDots[_waveNumber].SetTrigger("Active");

        //if the wave number is the equal than the total number of waves
        if (_waveNumber == _lastWaveNumber)
        {

            _levelWon = true;

            // Finishing level 0 switches to level 1 without paying a prize and without resetting
            // _waveNumber. The transition then creates level 1's wave at that same index.
            if (currentLevel == 0)
            {
                currentLevel = 1;
                _lastWaveNumber = _levels[currentLevel]._waves.Length - 1;
            }else if(currentLevel == 1)
            {
                _money.AddWavePrize(prizeForLevelProgression);
            }

            _tutorialPanel.TransitionAction();

        }
        else
        {
            // Wins before the last wave pay the prize and move on to the next wave.
            _money.AddWavePrize(prizeForLevelProgression);
            _waveNumber++;
            FindObjectOfType<AudioManager>().Play_WaveWin(GetComponent<AudioSource>());
        }

        FindObjectOfType<Wave>().DestroyEnemies();
    }

    /// <summary>
    /// In charge of all logic that should happen when a player already lost with all the information of the current level.
    /// </summary>
    public void Lost()
    {
        // The life count can drop below 0. UpdateLife treats 0 or less as the third life being
        // lost.
        life--;
        UpdateLife("decrease");
        FindObjectOfType<Wave>().DestroyEnemies();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Tutorial");
    }

    /// <summary>
    /// Instantiate a new wave from the level container of the current world.
    /// </summary>
    public void InstantiateNewWave(bool _startOfGame = false)
    {

        // When _startOfGame is true there is no previous wave to destroy.
        if(!_startOfGame)
        {
            Destroy(_wave);
        }

        // _waveNumber must be within the current level's wave array.
        _wave = Instantiate(_levels[currentLevel]._waves[_waveNumber]);
        _wave.transform.parent = gameObject.transform;
        _wave.GetComponent<Wave>().MyManagerType = ManagerType.TutorialManager;

        startGame = true;
        _levelWon = false;
    }

    /// <summary>
    /// Method references in the warning panel of the tutorial.
    /// </summary>
    public void ReloadGame()
    {
        _levelWon = false;
        FindObjectOfType<Hint>().SendHint("TryAgain");
        // The life icons are restored before the count is reset, and "adv" does not depend on the
        // count.
        UpdateLife("adv");
        life = 3;

        // Resets only the dots that were lit. It covers levels with up to three waves, since wave
        // 0 has none lit.
        switch (_waveNumber)
        {
            case 1:
                waveDots[_waveNumber -1].SetTrigger("Idle");
                break;
            case 2:
                waveDots[_waveNumber - 2].SetTrigger("Idle");
                waveDots[_waveNumber - 1].SetTrigger("Idle");
                break;
        }

        _waveNumber = 0;

        // Reloading also clears the tutorial money back to 0.
        GameManager.userMoney = 0;
        _money.moneyText.text = GameManager.userMoney.ToString();
        InstantiateNewWave(false);
    }


    private void UpdateLife(string action)
    {
        // Both colors reuse the RGB of the first life icon, so all three icons share the first
        // one's tint.
        Color transparentColor = new Color(life_01.color.r, life_01.color.g, life_01.color.b, .4f);
        Color normal = new Color(life_01.color.r, life_01.color.g, life_01.color.b, 1f);

        switch(action)
        {
            case "decrease":
                // Life icons fade in order 01, 02, 03 as life drops to 2, 1 and then 0 or below.
                if (life == 2)
                {
                    life_01.color = transparentColor;
                }
                else if (life == 1)
                {
                    life_02.color = transparentColor;
                }
                else if (life <= 0)
                {
                    life_03.color = transparentColor;
                }
                break;
            case "adv":
                life_03.color = normal;
                life_02.color = normal;
                life_01.color = normal;
                break;
        }
    }


    /// <summary>
    /// Getter of the wave number
    /// </summary>
    public int WaveNumber
    {
        get { return _waveNumber; }
    }
    /// <summary>
    /// Get and Set functionality of start game
    /// </summary>
    public bool StartGame
    {
        get
        {
            return startGame;
        }
        set
        {
            startGame = value;
        }
    }

    /// <summary>
    /// Getter of the life
    /// </summary>
    public int Life
    {
        get { return life; }
    }
    /// <summary>
    /// Getter of the wave / level /game is finished
    /// </summary>
    public bool LevelWon
    {
        get { return _levelWon; }
    }
}

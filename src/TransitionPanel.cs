/*
 * Runs the panel shown between play, tutorials and scene changes. StartGame spawns the first wave
 * through WorldManager if one exists, otherwise through ArcadeManager, remembers which one and
 * caches the GameManager. Appear and LoadNextWorld store an action that LoadScene later turns into
 * a scene load. LoadTutorial picks the power-up tutorial number and message from the level, and
 * StartTutorial and ChangeText then use them.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class TransitionPanel : MonoBehaviour
{

    private int _powerUpsTutorial;
    private ManagerType _managerTpye;
    private string _textString;
    private string _scene;
    private GameManager _gm;

    public void StartGame()
    {
        if (FindObjectOfType<WorldManager>())
        {
            FindObjectOfType<WorldManager>().InstantiateWave(true);
            _managerTpye = ManagerType.WorldManager;
        }
        else
        {
            FindObjectOfType<ArcadeManager>().InstantiateNewWave(true);
            _managerTpye = ManagerType.ArcadeManager;
        }
        _gm = FindObjectOfType<GameManager>();
    }

    /// <summary>
    /// Stores the action for LoadScene. LoadScene must run after StartGame or LoadTutorial has
    /// cached the GameManager.
    /// </summary>
    public void Appear(string _act = null) //_act = replay, next, home
    {
        GetComponent<Animator>().SetTrigger("Appear");
        _scene = _act;
    }
    public void LoadScene()
    {
        switch(_scene)
        {
            // Advances the static level before reloading Adventure, so the reloaded scene plays
            // the following level.
            case "next":
                WorldManager._levelToPlay++;
                _gm.LoadScene("Adventure");
                break;
            case "replay":
                if (_managerTpye == ManagerType.WorldManager)
                {
                    WorldManager _myWorldManager = FindObjectOfType<WorldManager>();
                    GameAnalytics.NewDesignEvent("Replay:" + _myWorldManager.WorldIndex + ":" + _myWorldManager.LevelIndex + ":" + _myWorldManager.WaveIndex );
                    _gm.LoadScene("Adventure");
                }
                else
                {
                    // A score above the saved best flags GameManager to save before the arcade
                    // scene reloads.
                    if (FindObjectOfType<ArcadeManager>().Score > GameManager._arcadeScore)
                    {
                        GameManager._saveDataOnMry = true;
                    }
                    _gm.LoadScene("Arcade");
                }
                break;
            case "home":
                if(_managerTpye == ManagerType.ArcadeManager)
                {
                    FindObjectOfType<ArcadeManager>().SyncOnlineScore();
                }
                _gm.LoadScene("Home");
                break;
            // Marks the shop visit so PowerUp logs the OpenShop event, and unlocks the rewarded
            // power-up before leaving the scene.
            case "shop":
                FindObjectOfType<PowerUp>().ShopOpenedDuringTutorial = true;
                FindObjectOfType<PowerUp>().UnlockPowerUp();
                _gm.LoadScene("Shop");
                break;
            // A null or unknown action loads nothing.
            default:
                break;
        }
    }

    public void StartTutorial()
    {
        FindObjectOfType<PowerUp>().StartTutorial(_powerUpsTutorial);
        StartGame();
    }

    public void ChangeText()
    {
        GetComponentInChildren<Text>().text = _textString;
    }

    public void LoadTutorial(int _level)
    {
        _gm = FindObjectOfType<GameManager>();
        GetComponent<Animator>().SetTrigger("StartTutorial");
        // Compares the level with the three unlock levels. A level that matches none leaves the
        // previous tutorial number and text in place.
        if (_level == _gm._levelToUnlockPUs[0])
        {
            _powerUpsTutorial = 1;
            _textString = "Ready to discover the first power-up?";
        }

        else if (_level == _gm._levelToUnlockPUs[1])
        {
            _powerUpsTutorial = 2;
            _textString = "Let's discover the second power-up!";
           
        }
        else if(_level == _gm._levelToUnlockPUs[2])
        {
            _powerUpsTutorial = 3;
            _textString = "Ready to discover the third power-up?";
            
        }
            
    }

    public void LoadNextWorld()
    {
        GetComponent<Animator>().SetTrigger("NextWorld");
        // Sends the following LoadScene call to Home.
        _scene = "home";
    }

    public int PowerUpsTutorialNumber { get => _powerUpsTutorial; set => _powerUpsTutorial = value; }
}

/*
 * Acts as the single long-lived controller that starts the game from the splash scene and keeps
 * the player's progress in static fields. It saves that progress to two binary files in the
 * persistent data path and syncs it with PlayFab. Awake makes sure both files exist and loads the
 * player file. On the splash scene, Start probes connectivity on a background thread, initialises
 * the Facebook SDK, builds the statistics list and may resume a recent run. PlayGame starts the
 * StartGame coroutine and chooses a device or Facebook login path. StartGame waits until the login
 * callbacks mark both data and statistics as synced, or until `_loadOffline` is set, then unlocks
 * content, saves and hands off to the splash transition panel. Losing focus or quitting saves a
 * snapshot of the current run, but only once the tutorial is complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using System;
using Facebook.Unity;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine.Advertisements;
using System.Net;
using System.Text;

/// <summary>
/// Almost all state is static, so scenes and other scripts read it directly. This component adds
/// the file, login and sync logic, and `instance` keeps only the first copy alive across scene
/// loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Public so it can be assigned on the component. StartGame and PlyActionCharSelectUnloked
    /// index its `_characters` list, so it must be set before either runs.
    /// </summary>
    public CharacterManager _characterManager;

    /// <summary>
    /// Snapshot of an in-progress run, written to gameState.dat by SaveGameStateData. Start reads
    /// its scene, lives and timestamp to decide whether to resume straight into that run.
    /// </summary>
    public static GameStateData _gameStateData = new GameStateData();

    //User data
    public static int userMoney = 0;
    /// <summary>
    /// Best arcade score. SyncUserInfo keeps the larger of the local and server values, and
    /// StartGame compares it with `_scoreToUnlkCharct` to unlock arcade characters.
    /// </summary>
    public static int _arcadeScore = 0;
    /// <summary>
    /// Mirrors the PlayFab user-data key named by `_startLifeNumberString`. Sync keeps whichever
    /// side is larger, and a brand-new server entry is written as "3".
    /// </summary>
    public static int _startLifeNumber = 3;
    /// <summary>
    /// Incremented once per pass through StartGame and then persisted, so it counts completed
    /// splash-screen launches.
    /// </summary>
    public static int _numOfSession;
    public static string _rateUs = "None";
    public static bool _shopHasOpened;
    public static bool _arcadeHasOpened;
    public static bool _replayLevelsHasOpened;
    public static bool _isFacebookLinked;
    public static bool _FBPopupAppeared;
    public static bool _tutorialComplete = false;
    public static bool _isDeviceLogged = false;
    /// <summary>
    /// One count per power-up, three in all. It is persisted as a reference to the array itself and
    /// replaced by the loaded array on load.
    /// </summary>
    public static int[] _powerUpsQnt = new int[3];
    /// <summary>
    /// World 1 progress thresholds for the first, second and third power-up. UnlockPowerUp needs
    /// progress strictly above a threshold, so world_1 = 8 passes 7 and unlocks two.
    /// </summary>
    public int[] _levelToUnlockPUs = { 2, 7, 13};
    /// <summary>
    /// Setting any entry to true unlocks at least that tier in UnlockPowerUp, whatever the world
    /// progress.
    /// </summary>
    public static bool[] _powerupTutorial = new bool[3];
    /// <summary>
    /// One formatter serves both files, and `_userData` is a reused buffer that every save
    /// overwrites completely before serialising.
    /// </summary>
    BinaryFormatter bf = new BinaryFormatter();
    UserData _userData = new UserData();

    /// <summary>
    /// Progress per world, with -1 treated as not played. CalculateUnlockedWorld builds keys as
    /// "world_" plus an index from 1 to Count, so keys must stay consecutive. The same keys double
    /// as PlayFab statistic names.
    /// </summary>
    public static Dictionary<string, int> _worldData = new Dictionary<string, int>() { { "world_1", 0 }, { "world_2", -1 }, { "world_3", -1 }, { "world_4", -1 } };
    /// <summary>
    /// Highest world index whose progress is in range, from CalculateUnlockedWorld. Adventure
    /// characters at list positions below this value are unlocked.
    /// </summary>
    public static int _unlockedWorld = 0;
    /// <summary>
    /// Number of unlocked power-ups, from 0 to 3, recomputed by UnlockPowerUp.
    /// </summary>
    public static int _powerUpUnlocked = 0;
    /// <summary>
    /// Set in Awake from the camera aspect. It stays null when the aspect is above 0.76.
    /// </summary>
    public static string _screenRatio;
    public static bool _isFirstSession = false;
    public static int _comingSoonWorld;
    /// <summary>
    /// When set, the next LoadScene call saves the player file once and clears the flag.
    /// </summary>
    public static bool _saveDataOnMry;
    /// <summary>
    /// Set by Start when a saved run qualifies. StartGame then sends the player to the saved scene
    /// instead of Home.
    /// </summary>
    public static bool _resumeGame;

    /// <summary>
    /// Written by the background thread started in Start and read by PlayGame. If the probe has not
    /// finished by the time Play is pressed, it is still null and the session goes offline.
    /// </summary>
    private string HtmlText;
    public bool _internetIsActive;

    // Arcade and General
    public int _levelToUnlockArcade = 3;


    //TUtorial
    public int _yellowFirstHintLvl = 4;
    public int _yellowSecHintLvl = 14;
    public bool _yellowFirstHintSeen = false;
    public bool _yellowSecHintSeen = false;


    // Character management
    public static int[] _scoreToUnlkCharct = { 35, 75 };
    /// <summary>
    /// Index into `_characterManager._characters` directly, not into either character list.
    /// </summary>
    public static int _selectedCharacterIndex = 0;
    public static Character _activeCharacter;
    public static List<int> _arcadeCharList = new List<int>();
    public static List<int> _adventureCharList = new List<int>();

    //Game Analitics
    public static string _plyActFBLog = "PlayerAction:FBLogin";
    /// <summary>
    /// Analytics design events are built by appending ":"-separated parts to these prefixes.
    /// </summary>
    public static string _plyAct = "PlayerAction";
    public static string _sysExcpt = "SystemException";
    public static string _frstSession = "FirstSession";

    //Daily Reward
    public static bool _activateDailyReward = false;
    public static bool _showReward;
    /// <summary>
    /// Local time of the last reward, compared by IsNextDay. A new player has the default DateTime,
    /// so the first server time always counts as a new day.
    /// </summary>
    public static DateTime _dailyRewardTime;

    //FaceBook Login
    public List<string> perms = new List<string>() { "public_profile", "user_friends" };
    /// <summary>
    /// Found by name in Start, so these exist only when the splash scene was active at startup. The
    /// auth callbacks use them to restore or hide the button.
    /// </summary>
    private GameObject _fbBttn;
    private GameObject _fbBttnIcon;

    //Play Fab
    public static string _playFabPlayerID;
    public static string _playFabSessionTicket;
    /// <summary>
    /// StartGame waits until both flags are true. They are set only when the sync callbacks run
    /// while the splash scene is active.
    /// </summary>
    private bool _isDataSynced = false;
    private bool _isStatisticsSynced = false;
    /// <summary>
    /// Once true, StartGame stops waiting for the sync flags. It is set on offline detection, on
    /// login failure, after device linking and on resume.
    /// </summary>
    private bool _loadOffline;
    /// <summary>
    /// True after a Facebook login or link succeeds in this session. PlayGame uses it to choose
    /// between the account-check path and a plain device login.
    /// </summary>
    private bool _FBLoginAtSplScreen;
    private string _startLifeNumberString = "Start_life_number";
    /// <summary>
    /// Filled once in Start with one entry per world plus three counters. SyncOnlineUserStatistics
    /// refreshes the values before each upload, and SyncUserInfo uses its Count as the number of
    /// statistics the server should hold.
    /// </summary>
    private List<StatisticUpdate> _stats = new List<StatisticUpdate>();

    //Time Management
    public static DateTime _lastTimeSynced;

    //Application Links
    public static string _playStoreLink = "market://details?id=com.JalmeDex.Dashland";
    public static string _appStoreLink = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";

    //Advertisements Management
    public static int _advAdCount;
    public static int _arcAdCount;

    //Singleton
    private static GameManager instance = null;

    #region GameManager_Staff
    /// <summary>
    /// Runs before Start, so the files exist and saved values are loaded before Start builds
    /// statistics or checks for a resumable run.
    /// </summary>
    private void Awake()
    {  
        // A later copy destroys its own GameObject, so only the first instance persists across
        // scene loads.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        //Verifica se existe o arquivo de dados do jogador
        if (!File.Exists(Application.persistentDataPath + "/gameState.dat"))
        {
            // The using block closes the new file's handle at once. The save that follows opens it
            // with FileMode.Open and writes an initial snapshot, so a later load never reads an
            // empty file.
            using (File.Create(Application.persistentDataPath + "/gameState.dat")) { };
            SaveGameStateData();
        }

        if (!File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            using (File.Create(Application.persistentDataPath + "/playerInfo.dat")) { };
            // A new player gets default values written to disk. With world_1 = 0,
            // CalculateUnlockedWorld then sets `_unlockedWorld` to 1.
            SaveUserDataOnMemory();
            CalculateUnlockedWorld();
        }
        else
        {
            // This load also recomputes `_unlockedWorld` from the loaded world data.
            LoadUserInfoFromMemory();
        }

        //Screen Format
        float _screenRateNnm = Camera.main.aspect;

        if (_screenRateNnm <= 0.52f)
        {
            _screenRatio = "9:18";
        }
        else if (_screenRateNnm > 0.52f && _screenRateNnm <= 0.58f)
        {
            _screenRatio = "9:16";
        }
        else if (_screenRateNnm > 0.58f && _screenRateNnm <= 0.63f)
        {
            _screenRatio = "10:16";
        }
        else if (_screenRateNnm > 0.63f && _screenRateNnm <= 0.7f)
        {
            _screenRatio = "2:3";
        }
        else if (_screenRateNnm > 0.7f && _screenRateNnm <= 0.76f)
        {
            _screenRatio = "3:4";
        }
    }

    /// <summary>
    /// Everything here runs only in the splash scene, where the Play and Facebook buttons exist.
    /// </summary>
    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "Splash Screen")
        {
            PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";

            //Load Facebook
            _fbBttn = GameObject.Find("FB Bttn");
            _fbBttnIcon = GameObject.Find("Icon");
            // The connectivity probe runs on a background thread so Start does not block on the
            // network. PlayGame later checks the text it stored.
            new System.Threading.Thread(() => HtmlText = GetHtmlFromUri("http://google.com")) { IsBackground = true }.Start();

            // InitCallback runs when the SDK is ready. OnHideUnity pauses game time while Facebook
            // UI covers the game.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {

            }

            //If Was already logged with FB, hide the login button
            if (_isFacebookLinked)
            {
                _fbBttn.SetActive(false);
            }

            //Subimit statistics to PlayFab
            foreach (KeyValuePair<string, int> world in _worldData)
            {
                _stats.Add(new StatisticUpdate { StatisticName = world.Key, Value = world.Value });
            }
            _stats.Add(new StatisticUpdate { StatisticName = "arcade_score", Value = _arcadeScore });
            _stats.Add(new StatisticUpdate { StatisticName = "adventure_ad", Value = _advAdCount });
            _stats.Add(new StatisticUpdate { StatisticName = "arcade_ad", Value = _arcAdCount });

            //Resume Game If Saved
            TimeSpan _dTime = DateTime.Now - _gameStateData._timeStamp;
            double _minutes = _dTime.TotalMinutes;
            if (_minutes <= 30)
            {
                if (_gameStateData._activeScene == "Adventure" || _gameStateData._activeScene == "Arcade")
                {
                    if (_gameStateData._life > 0)
                    {
                        // Going offline makes StartGame skip the sync wait, so the resume starts
                        // immediately without any login.
                        _loadOffline = true;
                        _resumeGame = true;
                        // The Play and Facebook buttons are hidden because the game now continues
                        // without player input.
                        GameObject.Find("Play Bttn").SetActive(false);
                        _fbBttn.SetActive(false);
                        StartCoroutine("StartGame");
                    }
                    else
                    {
                    }
                }
            }
        }
    }
         
    /// <summary>
    /// Escape is also the Android back button in Unity. It quits from Home, Tutorial and the splash
    /// screen, pauses gameplay scenes and returns menu scenes to Home through the transition panel.
    /// </summary>
    private void Update()
    {
        //Escape Key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (SceneManager.GetActiveScene().name)
            {
                case ("Home"):
                    Application.Quit();
                    break;
                case ("Adventure"):
                    FindObjectOfType<WorldManager>().GameAction("pause");
                    break;
                case ("Arcade"):
                    FindObjectOfType<ArcadeManager>().GameAction("pause");
                    break;
                case ("Shop"):
                    FindObjectOfType<HomeTransitionPanel>().Appear("Home");
                    break;
                case ("Levels"):
                    FindObjectOfType<HomeTransitionPanel>().Appear("Home");
                    break;
                case ("Characters"):
                    FindObjectOfType<HomeTransitionPanel>().Appear("Home");
                    break;
                case ("Tutorial"):
                    Application.Quit();
                    break;
                case ("Splash Screen"):
                    Application.Quit();
                    break;
            }
        }
    }

    /// <summary>
    /// The coroutine starts first and waits on flags that the login calls below will set. If the
    /// probe text is empty or lacks the expected marker, the session runs offline and no login is
    /// attempted.
    /// </summary>
    public void PlayGame()
    {
        StartCoroutine("StartGame");
        GameObject.Find("Logo").GetComponent<Animator>().SetTrigger("Move");

        if (string.IsNullOrEmpty(HtmlText) || !HtmlText.Contains("schema.org/WebPage"))
        {
            _loadOffline = true;
        }
        else if (!_FBLoginAtSplScreen)
        {
            // Without a Facebook login this session, a device login runs, which creates a PlayFab
            // account if none exists.
            LoginWithDeviceID();
        }
        //Try to login user if has already logged or link user device to Account
        else if (_FBLoginAtSplScreen)
        {
            try
            {
                // Only account info is requested, to compare the Android device id stored on the
                // Facebook-linked account with this device.
                var _playerCombinedInfoParam = new GetPlayerCombinedInfoRequestParams
                {
                    GetUserAccountInfo = true
                };

                var _playerCombinedInfoRequest = new GetPlayerCombinedInfoRequest()
                {
                    InfoRequestParameters = _playerCombinedInfoParam,
                    PlayFabId = _playFabPlayerID
                };

                PlayFabClientAPI.GetPlayerCombinedInfo(_playerCombinedInfoRequest,
                    result =>
                    {
                        try
                        {
                            // A different stored id links this device to the account, and a
                            // matching one logs in by device. Missing device info throws
                            // NullReferenceException, which is caught below and also leads to
                            // linking.
                            if (SystemInfo.deviceUniqueIdentifier != result.InfoResultPayload.AccountInfo.AndroidDeviceInfo.AndroidDeviceId)
                            {
                                LinkDeviceToPlayFab();
                            }
                            else
                            {
                                LoginWithDeviceID();
                            }
                        }
                        catch (NullReferenceException)
                        {
                            GameAnalytics.NewErrorEvent(GAErrorSeverity.Info, _sysExcpt + ":NullReference:LinkDevice");
                            LinkDeviceToPlayFab();
                        }
                    },
                    error =>
                    {
                        // If the account lookup fails, StartGame stops waiting and the session
                        // continues offline.
                        _loadOffline = true;
                    }
                );
            }
            catch (PlayFabException ex)
            {
                // This handles the exception the call throws when no PlayFab session exists, and
                // falls back to a device login. Other exception codes are not acted on.
                if (ex.Code == PlayFabExceptionCode.NotLoggedIn)
                {
                    LoginWithDeviceID();
                }
            }
        }
    }

    /// <summary>
    /// Checks once per frame until both sync flags are true or the session is marked offline.
    /// Everything after the loop runs exactly once per launch.
    /// </summary>
    IEnumerator StartGame()
    {
        while (!_isDataSynced || !_isStatisticsSynced)
        {
            if (_loadOffline)
            {
                break;
            }
            else
            {
                yield return null;
            }
        }

        _numOfSession++;

        // The first-session event records whether the account was created through Facebook or
        // through a device login.
        if (_isFirstSession && _FBLoginAtSplScreen)
        {
            GameAnalytics.NewDesignEvent(_frstSession+":FBLogin");
        }
        else if (_isFirstSession && !_FBLoginAtSplScreen)
        {
            GameAnalytics.NewDesignEvent(_frstSession + ":NoFBLogin");
        }

        // The tutorial counts as complete once world 1 progress reaches 1. That also enables the
        // run snapshots on focus changes and quit.
        if (_worldData["world_1"] >= 1)
        {
            _tutorialComplete = true;
        }

        UnlockPowerUp();

        // Set to the number of worlds in `_worldData`.
        _comingSoonWorld = _worldData.Count;

        //Unlock characters
        _adventureCharList = _characterManager.PopulateAdvCharList();
        _arcadeCharList = _characterManager.PopulateArcCharList();

        for (int i = 0; i < _adventureCharList.Count; i++)
        {
            if (_unlockedWorld > i)
            {
                _characterManager._characters[_adventureCharList[i]]._isUnlocked = true;
            }
            else
            {
                _characterManager._characters[_adventureCharList[i]]._isUnlocked = false;
            }
        }

        // Arcade unlocks are recomputed on every launch, so a character is locked again whenever
        // the score is below its threshold.
        if (_arcadeScore >= _scoreToUnlkCharct[0])
        {
            _characterManager._characters[_arcadeCharList[0]]._isUnlocked = true;
        }
        else
        {
            _characterManager._characters[_arcadeCharList[0]]._isUnlocked = false;
        }

        if (_arcadeScore >= _scoreToUnlkCharct[1])
        {
            _characterManager._characters[_arcadeCharList[1]]._isUnlocked = true;
        }
        else
        {
            _characterManager._characters[_arcadeCharList[1]]._isUnlocked = false;
        }
        _activeCharacter = _characterManager._characters[_selectedCharacterIndex];

        // Persists the incremented session count and any values merged from the server during
        // login.
        SaveUserDataOnMemory();

        // The offline path waits half a second before the panel appears. The online path has
        // already waited for sync.
        float _delayTime = 0;

        if (_loadOffline)
        {
            _delayTime = 0.5f;
        }

        // On resume, the panel animation is triggered at once, and the target scene and
        // WorldManager's level and world are set in the same frame from the snapshot.
        if (_resumeGame)
        {
            EndSplashScreen();
            FindObjectOfType<SplashScreenTransitionPanel>()._sceneToLoad = _gameStateData._activeScene;
            WorldManager._levelToPlay = _gameStateData._levelNumber;
            WorldManager._world = _gameStateData._worldNumber;
        }
        else
        {
            Invoke("EndSplashScreen", _delayTime);
            FindObjectOfType<SplashScreenTransitionPanel>()._sceneToLoad = "Home";
        }
    }

    /// <summary>
    /// The highest tier is checked first and the first match wins. For example, world_1 = 13 is not
    /// above 13 but is above 7, so two power-ups are unlocked unless `_powerupTutorial[2]` is set.
    /// </summary>
    public void UnlockPowerUp()
    {
        if (_worldData["world_1"] > _levelToUnlockPUs[2] || _powerupTutorial[2])
        {
            _powerUpUnlocked = 3;
        }
        else if (_worldData["world_1"] > _levelToUnlockPUs[1] || _powerupTutorial[1])
        {
            _powerUpUnlocked = 2;
        }
        else if (_worldData["world_1"] > _levelToUnlockPUs[0] || _powerupTutorial[0])
        {
            _powerUpUnlocked = 1;
        }
        else
        {
            _powerUpUnlocked = 0;
        }
    }

    /// <summary>
    /// Returns true only when the server time in local time is later than the last reward and on a
    /// different calendar date. For example, a reward at 23:50 and a server time of 00:10 the next
    /// day gives true, while 23:55 on the same day gives false.
    /// </summary>
    private bool IsNextDay(DateTime _serverDate)
    {
        bool _hasTimeSpammed = false;

        if (DateTime.Compare(_serverDate.ToLocalTime(), _dailyRewardTime) > 0)
        {
            _hasTimeSpammed = true;
        }
        return (_serverDate.ToLocalTime().Date != _dailyRewardTime.Date) && _hasTimeSpammed;
    }

    /// <summary>
    /// Also called through Invoke by name, so the method name must match that string.
    /// </summary>
    private void EndSplashScreen()
    {
        FindObjectOfType<SplashScreenTransitionPanel>().GetComponent<Animator>().SetTrigger("Appear");
    }

    /// <summary>
    /// Yields every frame for as long as a HomeManager exists in the scene.
    /// </summary>
    IEnumerator MoveToNextWorld()
    {
        while (FindObjectOfType<HomeManager>())
        {
            yield return null;
        }
    }

    public void LoadHome()
    {
        SceneManager.LoadScene("Home");
    }

    /// <summary>
    /// SceneManager.LoadScene switches scenes at the end of the frame, so the save below still runs
    /// while the old scene is active. This matters because save failures check the active scene
    /// name.
    /// </summary>
    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);

        if (_saveDataOnMry)
        {
            SaveUserDataOnMemory();
            _saveDataOnMry = false;
        }
    }

    /// <summary>
    /// The amount is applied as given and saved straight away.
    /// </summary>
    public void IncreaseUserMoney(int _value)
    {
        userMoney += _value;
        SaveUserDataOnMemory();
    }

    public void DecreaseUserMoney(int _value)
    {
        userMoney -= _value;
        SaveUserDataOnMemory();
    }

    /// <summary>
    /// Walks from the highest world down and picks the first one whose progress is between 0 and
    /// its max (14 for world 1, 24 otherwise). For example, world_1 = 14, world_2 = 3 and the rest
    /// at -1 gives 2. If no world matches, the previous value is kept.
    /// </summary>
    private void CalculateUnlockedWorld()
    {
        bool _foundUnlockedWorld = false;
        int _worldMaxLevel = 0;

        for (int _index = _worldData.Count; _index > 0; _index--)
        {
            if (_index == 1)
            {
                _worldMaxLevel = 14;
            }
            else
            {
                _worldMaxLevel = 24;
            }

            //If some level has been played
            if (_worldData["world_" + _index] >= 0 && _worldData["world_" + _index] <= _worldMaxLevel && !_foundUnlockedWorld)
            {
                _unlockedWorld = _index;
                _foundUnlockedWorld = true;
            }
        }
    }

    /// <summary>
    /// Expects `_activeCharacter` to be set already, as StartGame or PlyActionCharSelectUnloked do.
    /// </summary>
    public void SaveCharacterSelected()
    {
        GameAnalytics.NewDesignEvent(_plyAct+":CharSelected:" + _activeCharacter._name.ToString());
        SaveUserDataOnMemory();
    }

    /// <summary>
    /// Sends a two-digit index event, such as "03" for 3. It then makes this character active,
    /// marks it unlocked and saves the selection.
    /// </summary>
    public void PlyActionCharSelectUnloked(int _index)
    {
        GameAnalytics.NewDesignEvent(_plyAct + ":CharUnlck:Select:" + ConvertToIndex(_index));
        _activeCharacter = _characterManager._characters[_index];
        _selectedCharacterIndex = _index;
        _characterManager._characters[_selectedCharacterIndex]._isUnlocked = true;

        SaveUserDataOnMemory();
    }

    public void SendGoldCollected(int _amount, string _itemType, string _itemID)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "gold", _amount, _itemType, _itemID);
    }

    /// <summary>
    /// Pads values below 10 with a leading zero, so 7 becomes "07" and 12 stays "12". Negative
    /// values also get the prefix, so -1 becomes "0-1".
    /// </summary>
    public static string ConvertToIndex(int _number)
    {
        if (_number < 10)
        {
            return "0" + _number.ToString();
        }
        return _number.ToString();
    }

    //Time management
    private void OnApplicationPause(bool pause)
    {
        
    }

    /// <summary>
    /// Game time is frozen while the app is out of focus. After the tutorial, a run snapshot is
    /// saved on focus loss and reloaded into `_gameStateData` on return.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Time.timeScale = 1;

            if (_tutorialComplete)
                LoadGameStateData();
        }
        else if (!focus)
        {
            Time.timeScale = 0;
            if (_tutorialComplete)
                SaveGameStateData();
        }
    }

    /// <summary>
    /// Quitting saves one final snapshot, so a relaunch within 30 minutes can resume the run.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (_tutorialComplete)
        {
            SaveGameStateData();
        }
    }

    private void OnApplicationStart()
    {
        
    }

    //Save load user info
    public void LoadUserInfoFromMemory(bool _isAwakeMethod = false)
    {
        try
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open, FileAccess.Read);
            UserData _loadedData = (UserData)bf.Deserialize(file);

            _tutorialComplete = _loadedData._tutorialComplete;
            _shopHasOpened = _loadedData._shopHasOpened;
            _arcadeHasOpened = _loadedData._arcadeHasOpened;
            AudioManager._soundOn = _loadedData._soundOn;
            _powerUpsQnt = _loadedData._powerUpsQnt;
            userMoney = _loadedData._userMoney;
            _FBPopupAppeared = _loadedData._FBPopupAppeared;
            _isDeviceLogged = _loadedData._isDeviceLogged;
            _isFacebookLinked = _loadedData._isFacebookLinked;
            _powerupTutorial = _loadedData._powerupTutorial;
            _selectedCharacterIndex = _loadedData._selectedCharacterIndex;
            _dailyRewardTime = _loadedData._dailyRewardTime;
            _rateUs = _loadedData._rateUs;
            _numOfSession = _loadedData._numOfSession;
            _arcAdCount = _loadedData._arcAdCount;
            _advAdCount = _loadedData._advAdCount;
            _replayLevelsHasOpened = _loadedData._replayLevelsHasOpened;
            _worldData = _loadedData._worldData;
            _arcadeScore = _loadedData._arcadeScore;
            _startLifeNumber = _loadedData._startLifeNumber;
            file.Close();
            // This must run after `_worldData` is replaced, because unlocks depend on the loaded
            // progress.
            CalculateUnlockedWorld();
        }
        catch (IOException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt + ":IO:LoadData");
            Invoke("QuitApplication", 2);
        }
        catch (SerializationException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt+":Serialization:LoadData");
            Invoke("QuitApplication", 2);
        }
    }

    /// <summary>
    /// FileMode.Open needs the file that Awake guarantees and writes from the start of the existing
    /// file. All statics are copied into the reused buffer with a UTC timestamp. A failure quits
    /// the app only on the splash screen and is only logged elsewhere.
    /// </summary>
    public void SaveUserDataOnMemory()
    {
        try
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            _userData._tutorialComplete = _tutorialComplete;
            _userData._shopHasOpened = _shopHasOpened;
            _userData._soundOn = AudioManager._soundOn;
            _userData._arcadeHasOpened = _arcadeHasOpened;
            _userData._lastDataUpdate = DateTime.UtcNow;
            _userData._powerUpsQnt = _powerUpsQnt;
            _userData._userMoney = userMoney;
            _userData._FBPopupAppeared = _FBPopupAppeared;
            _userData._isDeviceLogged = _isDeviceLogged;
            _userData._isFacebookLinked = _isFacebookLinked;
            _userData._powerupTutorial = _powerupTutorial;
            _userData._selectedCharacterIndex = _selectedCharacterIndex;
            _userData._dailyRewardTime = _dailyRewardTime;
            _userData._rateUs = _rateUs;
            _userData._numOfSession = _numOfSession;
            _userData._arcAdCount = _arcAdCount;
            _userData._advAdCount = _advAdCount;
            _userData._replayLevelsHasOpened = _replayLevelsHasOpened;
            _userData._worldData = _worldData;
            _userData._startLifeNumber = _startLifeNumber;
            _userData._arcadeScore = _arcadeScore;
            bf.Serialize(file, _userData);
            file.Close();
        }
        catch (IOException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt + ":IO:SaveData");

            //If Saving Data on splashscreeen
            if (SceneManager.GetActiveScene().name == "Splash Screen")
            {
                Invoke("QuitApplication", 2);
            }
        }
        catch (SerializationException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt + ":Serialization:SaveData");

            //If Saving Data on splashscreeen
            if (SceneManager.GetActiveScene().name == "Splash Screen")
            {
                Invoke("QuitApplication", 2);
            }
        }
    }

    /// <summary>
    /// Adventure and Arcade read live values from their manager, and only Arcade records score and
    /// power-ups. In any other scene only the scene name and timestamp change, so the other fields
    /// keep their earlier values. The timestamp is local time to match the DateTime.Now comparison
    /// in Start.
    /// </summary>
    private void SaveGameStateData()
    {
        try
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/gameState.dat", FileMode.Open);
            _gameStateData._activeScene = SceneManager.GetActiveScene().name;

            if (_gameStateData._activeScene == "Adventure")
            {
                WorldManager _wManager = FindObjectOfType<WorldManager>();

                _gameStateData._life = _wManager.Life;
                _gameStateData._waveNumber = _wManager.WaveNumber;
                _gameStateData._levelNumber = WorldManager._levelToPlay;
                _gameStateData._worldNumber = WorldManager._world;
            }
            else if (_gameStateData._activeScene == "Arcade")
            {
                ArcadeManager _aManager = FindObjectOfType<ArcadeManager>();

                _gameStateData._life = _aManager.Life;
                _gameStateData._waveNumber = _aManager.WaveNumber;
                _gameStateData._levelNumber = _aManager.LevelNumber;
                _gameStateData._score = _aManager.Score;
                _gameStateData._pwQnt = _aManager._puQnt;
            }

            _gameStateData._timeStamp = DateTime.Now;

            bf.Serialize(file, _gameStateData);
            file.Close();
        }
        catch (IOException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt + ":IO:SaveData");
        }
        catch (SerializationException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt + ":Serialization:SaveData");
        }
    }

    /// <summary>
    /// Copies each field into the existing static object instead of replacing it, so any code
    /// holding that reference sees the loaded values. Errors are only logged.
    /// </summary>
    private void LoadGameStateData()
    {
        try
        {
            using FileStream file = File.Open(Application.persistentDataPath + "/gameState.dat", FileMode.Open, FileAccess.Read);
            GameStateData _loadedState = (GameStateData)bf.Deserialize(file);
            _gameStateData._life = _loadedState._life;
            _gameStateData._waveNumber = _loadedState._waveNumber;
            _gameStateData._levelNumber = _loadedState._levelNumber;
            _gameStateData._score = _loadedState._score;
            _gameStateData._pwQnt = _loadedState._pwQnt;
            _gameStateData._activeScene = _loadedState._activeScene;
            _gameStateData._timeStamp = _loadedState._timeStamp;
            _gameStateData._worldNumber = _loadedState._worldNumber;
            file.Close();
        }
        catch (IOException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt + ":IO:LoadData");
        }
        catch (SerializationException)
        {
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Critical, _sysExcpt + ":Serialization:LoadData");
        }
    }

    /// <summary>
    /// Called only through Invoke with this name as a string.
    /// </summary>
    private void QuitApplication()
    {
        Application.Quit();
    }
    #endregion

    #region Login_Platform

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
        }
    }

    /// <summary>
    /// Receives Facebook's visibility change and maps a hidden game to time scale 0 and a shown
    /// game to 1.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Entry point for the Facebook button. The result goes to AuthCallback.
    /// </summary>
    public void LoginIntoFacebook()
    {
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    /// <summary>
    /// An error or a failed login restores the button label and icon. On success, profile fields
    /// are requested for analytics and a PlayFab login path is chosen. An unlinked player gets a
    /// Facebook login that may create an account. A device-logged player logs in by device without
    /// creating an account, then links Facebook. An already linked player gets no further call.
    /// </summary>
    void AuthCallback(ILoginResult result)
    {
        if (result.Error != null)
        {
            _fbBttn.GetComponentInChildren<Text>().text = "Login with";
            _fbBttnIcon.SetActive(true);
        }

        if (FB.IsLoggedIn)
        {
            var _accessToken = AccessToken.CurrentAccessToken;

            foreach (string perm in _accessToken.Permissions)
            {

            }

            FB.API("/me?fields=gender,age_range", HttpMethod.GET, UserInformationCallback);

            //On First Login on PlayFab
            if (!_isDeviceLogged && !_isFacebookLinked)
            {
                var request = new LoginWithFacebookRequest { AccessToken = _accessToken.TokenString, CreateAccount = true };
                PlayFabClientAPI.LoginWithFacebook(request, OnLoginWithFBSuccess, OnLoginWithFBFailure);
            }
            //If User first logged with device at another session and is now login with FB for the first time
            else if (_isDeviceLogged)
            {
                var _deviceId = new LoginWithAndroidDeviceIDRequest()
                {
                    AndroidDevice = SystemInfo.deviceModel,
                    AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                    CreateAccount = false
                };
                PlayFabClientAPI.LoginWithAndroidDeviceID(_deviceId, OnDeviceLoginToLinkFBSuccess, OnDeviceLoginToLinkFBFailure);
            }
        }
        else
        {
            _fbBttn.GetComponentInChildren<Text>().text = "Login with";
            _fbBttnIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Maps the gender string to the analytics enum. The minimum of the age bracket (13, 18 or 21)
    /// maps to a fixed birth year, and any other bracket leaves the birth year unset.
    /// </summary>
    public void UserInformationCallback(IGraphResult result)
    {
        if ((result.Error == null))
        {
            if ((string)result.ResultDictionary["gender"] == "male")
            {
                GameAnalytics.SetGender(GAGender.male);
            }
            else if ((string)result.ResultDictionary["gender"] == "female")
            {
                GameAnalytics.SetGender(GAGender.female);
            }
            else
            {
                GameAnalytics.SetGender(GAGender.Undefined);
            }

            Dictionary<string, object> age_range = (Dictionary<string, object>)result.ResultDictionary["age_range"];

            if (Convert.ToInt32(age_range["min"]) == 13)
            {
                GameAnalytics.SetBirthYear(2001);
            }
            else if (Convert.ToInt32(age_range["min"]) == 18)
            {
                GameAnalytics.SetBirthYear(2000);
            }
            else if (Convert.ToInt32(age_range["min"]) == 21)
            {
                GameAnalytics.SetBirthYear(1997);
            }
            else
            {
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Stores the session and asks the server for the time to check the daily reward. A new account
    /// pushes local statistics, writes the default start-life value and counts as a first session.
    /// An existing account merges server data through SyncUserInfo.
    /// </summary>
    private void OnLoginWithFBSuccess(LoginResult result)
    {
        _playFabPlayerID = result.PlayFabId;
        _playFabSessionTicket = result.SessionTicket;
        _isFacebookLinked = true;
        _FBLoginAtSplScreen = true;
        PlayFabClientAPI.GetTime(new GetTimeRequest(), OnGetTimeSucces, OnGetTimeFailure);

        if (result.NewlyCreated)
        {
            SyncOnlineUserStatistics();
            InitializeUserData();
            _isFirstSession = true;
            GameAnalytics.NewDesignEvent(_plyActFBLog+":SplashScreen");
        }
        else
        {
            SyncUserInfo();
        }
        _fbBttn.SetActive(false);
    }

    /// <summary>
    /// Restores the Facebook button so the player can try again.
    /// </summary>
    private void OnLoginWithFBFailure(PlayFabError error)
    {
        _fbBttn.GetComponentInChildren<Text>().text = "Login with";
        _fbBttnIcon.SetActive(true);
    }

    /// <summary>
    /// Having logged in with the device account, this merges server data and then attaches the
    /// current Facebook token to the same account.
    /// </summary>
    private void OnDeviceLoginToLinkFBSuccess(LoginResult result)
    {
        _playFabPlayerID = result.PlayFabId;
        _playFabSessionTicket = result.SessionTicket;

        SyncUserInfo();
        var _linkRequest = new LinkFacebookAccountRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString };
        PlayFabClientAPI.LinkFacebookAccount(_linkRequest, OnLinkWithFBSuccess, OnLinkWithFBFailure);
    }

    private void OnDeviceLoginToLinkFBFailure(PlayFabError error)
    {
        _fbBttn.GetComponentInChildren<Text>().text = "Login with";
        _fbBttnIcon.SetActive(true);
    }

    /// <summary>
    /// Persisting `_isFacebookLinked` makes Start hide the Facebook button on later launches.
    /// </summary>
    private void OnLinkWithFBSuccess(LinkFacebookAccountResult result)
    {
        _isFacebookLinked = true;
        _FBLoginAtSplScreen = true;
        _fbBttn.SetActive(false);
        GameAnalytics.NewDesignEvent(_plyActFBLog+":SplashScreen");
        SaveUserDataOnMemory();
    }

    /// <summary>
    /// If the Facebook identity already belongs to another account, that account is logged into
    /// directly, without creating one. An invalid token restores the button, and other errors are
    /// not handled.
    /// </summary>
    private void OnLinkWithFBFailure(PlayFabError error)
    {
        switch (error.Error)
        {
            case PlayFabErrorCode.InvalidFacebookToken:
                _fbBttn.GetComponentInChildren<Text>().text = "Login with";
                _fbBttnIcon.SetActive(true);
                break;
            case PlayFabErrorCode.LinkedAccountAlreadyClaimed:
                var request = new LoginWithFacebookRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString, CreateAccount = false };
                PlayFabClientAPI.LoginWithFacebook(request, OnLoginWithFBSuccess, OnLoginWithFBFailure);
                break;
            case PlayFabErrorCode.AccountAlreadyLinked:
                request = new LoginWithFacebookRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString, CreateAccount = false };
                PlayFabClientAPI.LoginWithFacebook(request, OnLoginWithFBSuccess, OnLoginWithFBFailure);
                break;
        }
    }

    /// <summary>
    /// CreateAccount = true means a first launch on this device gets a new PlayFab account.
    /// </summary>
    private void LoginWithDeviceID()
    {
        var _deviceId = new LoginWithAndroidDeviceIDRequest()
        {
            AndroidDevice = SystemInfo.deviceModel,
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithAndroidDeviceID(_deviceId, OnLoginWithDeviceIDSuccess, OnLoginWithDeviceIDFailure);
    }

    /// <summary>
    /// ForceLink attaches this device id to the current account even if another account holds it.
    /// Either outcome sets `_loadOffline`, so StartGame continues without waiting for a data sync
    /// on this path.
    /// </summary>
    public void LinkDeviceToPlayFab()
    {
        var _DeviceId = new LinkAndroidDeviceIDRequest()
        {
            AndroidDevice = SystemInfo.deviceModel,
            AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
            ForceLink = true
        };
        PlayFabClientAPI.LinkAndroidDeviceID(_DeviceId,
            result => { _isDeviceLogged = true; _loadOffline = true; },
            error =>
            {
                switch (error.Error)
                {
                    case PlayFabErrorCode.LinkedDeviceAlreadyClaimed:
                        break;
                    case PlayFabErrorCode.DeviceAlreadyLinked:
                        break;
                }
                _loadOffline = true;
            });
    }

    /// <summary>
    /// A new account pushes statistics and writes the default start-life value. An existing account
    /// on the splash screen runs the full merge. In other scenes, only the start-life value is
    /// checked and statistics are pushed.
    /// </summary>
    private void OnLoginWithDeviceIDSuccess(LoginResult result)
    {
        _playFabPlayerID = result.PlayFabId;
        _playFabSessionTicket = result.SessionTicket;
        PlayFabClientAPI.GetTime(new GetTimeRequest(), OnGetTimeSucces, OnGetTimeFailure);

        if (result.NewlyCreated)
        {
            SyncOnlineUserStatistics();
            InitializeUserData();
            _isDeviceLogged = true;
            _isFirstSession = true;
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "Splash Screen")
            {
                SyncUserInfo();
                _isDeviceLogged = true;

            }
            else if (SceneManager.GetActiveScene().name != "Splash Screen")
            {
                CheckIfToSyncUserData();
                SyncOnlineUserStatistics();
            }
        }
    }

    /// <summary>
    /// The server time is converted to local time and stored as the new reward time only when
    /// IsNextDay accepts it.
    /// </summary>
    private void OnGetTimeSucces(GetTimeResult result)
    {
        if (IsNextDay(result.Time))
        {
            _activateDailyReward = true;
            _dailyRewardTime = result.Time.ToLocalTime();
        }
    }

    private void OnGetTimeFailure(PlayFabError error)
    {
        GameAnalytics.NewErrorEvent(GAErrorSeverity.Warning, "Failed to load DateTime from server");
    }

    /// <summary>
    /// A failed device login ends the sync wait, and the session continues offline.
    /// </summary>
    private void OnLoginWithDeviceIDFailure(PlayFabError error)
    {
        _loadOffline = true;
    }

    /// <summary>
    /// Statistics and user data are fetched in one call. Missing statistics, or fewer than `_stats`
    /// holds, upload the local values. Otherwise world progress takes the larger of each pair and
    /// arcade score takes the maximum, server ad counters are ignored, and the merged values are
    /// uploaded.
    /// </summary>
    public void SyncUserInfo()
    {
        var _playerCombinedInfoParam = new GetPlayerCombinedInfoRequestParams
        {
            GetPlayerStatistics = true,
            GetUserData = true,
        };

        var _playerCombinedInfoRequest = new GetPlayerCombinedInfoRequest()
        {
            InfoRequestParameters = _playerCombinedInfoParam,
            PlayFabId = _playFabPlayerID
        };

        try
        {
            PlayFabClientAPI.GetPlayerCombinedInfo(_playerCombinedInfoRequest,
                result =>
                {
                    //Sync Player Statiscits
                    if (result.InfoResultPayload.PlayerStatistics == null)
                    {
                        SyncOnlineUserStatistics();
                    }
                    else if (result.InfoResultPayload.PlayerStatistics.Count < _stats.Count)
                    {
                        SyncOnlineUserStatistics();
                    }
                    else
                    {
                        Dictionary<string, int> _onlineData = new Dictionary<string, int>();
                        foreach (StatisticValue _v in result.InfoResultPayload.PlayerStatistics)
                        {
                            if (_v.StatisticName != "arcade_score" && _v.StatisticName != "adventure_ad" && _v.StatisticName != "arcade_ad")
                            {
                                _onlineData.Add(_v.StatisticName, _v.Value);
                            }
                            else if (_v.StatisticName == "arcade_score" && _arcadeScore < _v.Value)
                            {
                                _arcadeScore = _v.Value;
                            }
                        }

                        foreach (KeyValuePair<string, int> _online in _onlineData)
                        {
                            if (_worldData.ContainsKey(_online.Key) && _online.Value >= _worldData[_online.Key])
                            {
                                _worldData[_online.Key] = _online.Value;
                            }
                        }

                        SyncOnlineUserStatistics();
                        //Calculate unlocked world based on synced progress
                        CalculateUnlockedWorld();
                    }
                    //---------------------

                    //Sync User Data
                    if (result.InfoResultPayload.UserData == null || !result.InfoResultPayload.UserData.ContainsKey(_startLifeNumberString))
                    {
                        InitializeUserData();
                    }
                    else if (_startLifeNumber <= int.Parse(result.InfoResultPayload.UserData[_startLifeNumberString].Value))
                    {
                        _startLifeNumber = int.Parse(result.InfoResultPayload.UserData[_startLifeNumberString].Value);

                        if (SceneManager.GetActiveScene().name == "Splash Screen")
                        {
                            _isDataSynced = true;
                        }
                        
                        //If FaceBook login was call from Home
                        else if (SceneManager.GetActiveScene().name == "Home")
                        {
                            FBConnect._isDataSynced = true;
                        }
                    }
                    else if (_startLifeNumber > int.Parse(result.InfoResultPayload.UserData[_startLifeNumberString].Value))
                    {
                        Dictionary<string, string> _dataToSync = new Dictionary<string, string>();
                        _dataToSync.Add(_startLifeNumberString, _startLifeNumber.ToString());
                        SyncOnlineUserData(_dataToSync);
                    }

                    //---------------------
                },
                error =>
                {
                    // On the splash screen, failure ends the wait offline. In Home, every
                    // FBConnect flag is raised and the failure is recorded, so that screen stops
                    // waiting.
                    if (SceneManager.GetActiveScene().name == "Splash Screen")
                    {
                        _loadOffline = true;
                    }
                    else if (SceneManager.GetActiveScene().name == "Home")
                    {
                        FBConnect._isDataSynced = true;
                        FBConnect._isStatisticSynced = true;
                        FBConnect._failedToSyncInfo = true;
                    }
                });
        }
        catch (KeyNotFoundException)
        {
            // Applies the same fallback as the error callback for a KeyNotFoundException raised
            // while the request is being issued.
            GameAnalytics.NewErrorEvent(GAErrorSeverity.Warning, _sysExcpt + ":KeyNotFound:SyncOnlineData");

            if (SceneManager.GetActiveScene().name == "Splash Screen")
            {
                _loadOffline = true;
            }
            else if (SceneManager.GetActiveScene().name == "Home")
            {
                FBConnect._isDataSynced = true;
                FBConnect._isStatisticSynced = true;
                FBConnect._failedToSyncInfo = true;
            }
        }
    }

    private void SyncOnlineUserStatistics()
    {
        // Each entry is matched by name to arcade score, adventure ads, arcade ads or a world key.
        // Names with no match keep their previous value.
        _stats.ForEach(_s => _s.Value = _s.StatisticName == "arcade_score" ? _arcadeScore : _s.StatisticName == "adventure_ad" ? _advAdCount : _s.StatisticName == "arcade_ad" ? _arcAdCount : _worldData.ContainsKey(_s.StatisticName) ? _worldData[_s.StatisticName] : _s.Value);
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
        {
            // request.Statistics is a list, so multiple StatisticUpdate objects can be defined if required.
            Statistics = _stats
        },
        result => {
            // Success and failure both mark statistics as synced, so a failed upload never blocks
            // the splash screen. Only success resets the ad counters.
            if (SceneManager.GetActiveScene().name == "Home")
            {
                FBConnect._isStatisticSynced = true;

            }

            if (SceneManager.GetActiveScene().name == "Splash Screen")
            {
                _isStatisticsSynced = true;
            }

            _advAdCount = 0;
            _arcAdCount = 0;
        },
        error => {
            if (SceneManager.GetActiveScene().name == "Home")
            {
                FBConnect._isStatisticSynced = true;

            }

            if (SceneManager.GetActiveScene().name == "Splash Screen")
            {
                _isStatisticsSynced = true;
            }
        });
    }

    /// <summary>
    /// Writes the default start-life value "3" to the server without changing the local field.
    /// Either outcome marks data as synced for the current scene.
    /// </summary>
    private void InitializeUserData()
    {
        //Data
        //Start life number
        var _request = new UpdateUserDataRequest();
        _request.Data = new Dictionary<string, string>
        {
            { _startLifeNumberString, "3" }
        };

        PlayFabClientAPI.UpdateUserData(_request,
            result =>
            {
                if (SceneManager.GetActiveScene().name == "Home")
                {
                    FBConnect._isDataSynced = true;

                }

                if (SceneManager.GetActiveScene().name == "Splash Screen")
                {
                    _isDataSynced = true;
                }
            },
            error =>
            {
                if (SceneManager.GetActiveScene().name == "Home")
                {
                    FBConnect._isDataSynced = true;
                }

                if (SceneManager.GetActiveScene().name == "Splash Screen")
                {
                    _isDataSynced = true;
                }
            });
    }

    /// <summary>
    /// Writes the given key-value pairs to PlayFab user data. As with the other writers, success
    /// and failure both raise the synced flag.
    /// </summary>
    private void SyncOnlineUserData(Dictionary<string, string> _syncingData)
    {
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest()
        {
            Data = _syncingData
        },
        result =>
        {
            if (SceneManager.GetActiveScene().name == "Home")
            {
                FBConnect._isDataSynced = true;

            }

            if (SceneManager.GetActiveScene().name == "Splash Screen")
            {
                _isDataSynced = true;
            }
        },
            error =>
            {
                if (SceneManager.GetActiveScene().name == "Home")
                {
                    FBConnect._isDataSynced = true;

                }

                if (SceneManager.GetActiveScene().name == "Splash Screen")
                {
                    _isDataSynced = true;
                }
            });
    }

    /// <summary>
    /// Used outside the splash screen. It creates the start-life entry if missing and pushes the
    /// local value only when it is larger. A larger server value is not adopted here.
    /// </summary>
    private void CheckIfToSyncUserData()
    {
        Dictionary<string, string> _dataToSync = new Dictionary<string, string>();
        var request = new GetUserDataRequest()
        {
            PlayFabId = _playFabPlayerID,
            Keys = null
        };
        PlayFabClientAPI.GetUserData(request, result =>
        {
            //Sync Data
            if (result.Data == null || !result.Data.ContainsKey(_startLifeNumberString))
            {
                InitializeUserData();
            }
            //If Online Data is less than what exists locally
            else if (_startLifeNumber > int.Parse(result.Data[_startLifeNumberString].Value))
            {
                _dataToSync.Add(_startLifeNumberString, _startLifeNumber.ToString());
                SyncOnlineUserData(_dataToSync);
            }
            else
            {

            }
            //--------------------
        }, error => {

        });
    }

    /// <summary>
    /// Builds a new statistics list instead of using `_stats`. Without a session ticket, it first
    /// logs in by device, creating an account if needed, and then uploads. Failures are not acted
    /// on.
    /// </summary>
    public void InGameStatisticsSync()
    {
        List<StatisticUpdate> _statToSync = new List<StatisticUpdate>();
        foreach (KeyValuePair<string, int> _world in _worldData)
        {
            _statToSync.Add(new StatisticUpdate { StatisticName = _world.Key, Value = _world.Value});
        }
        _statToSync.Add(new StatisticUpdate { StatisticName = "arcade_score", Value = _arcadeScore });
        _statToSync.Add(new StatisticUpdate { StatisticName = "adventure_ad", Value = _advAdCount });
        _statToSync.Add(new StatisticUpdate { StatisticName = "arcade_ad", Value = _arcAdCount });

        if (_playFabSessionTicket != null)
        {
            PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
            {
                // request.Statistics is a list, so multiple StatisticUpdate objects can be defined if required.
                Statistics = _statToSync
            },
            OnInGameSyncSuccess,
            OnInGameSyncFailure);
        }
        else
        {
            var _deviceId = new LoginWithAndroidDeviceIDRequest()
            {
                AndroidDevice = SystemInfo.deviceModel,
                AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithAndroidDeviceID(_deviceId,
                result =>
                {
                    _playFabPlayerID = result.PlayFabId;
                    _playFabSessionTicket = result.SessionTicket;
                    PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
                    {
                        // request.Statistics is a list, so multiple StatisticUpdate objects can be defined if required.
                        Statistics = _statToSync
                    },
                    OnInGameSyncSuccess,
                    OnInGameSyncFailure);
                }, error =>{

                });
        }
    }

    /// <summary>
    /// After an in-game upload, the ad counters are reset and saved so they are not reported again.
    /// </summary>
    private void OnInGameSyncSuccess(UpdatePlayerStatisticsResult result)
    {
        _advAdCount = 0;
        _arcAdCount = 0;
        SaveUserDataOnMemory();
    }

    private void OnInGameSyncFailure(PlayFabError error)
    {

    }

    //Http Requests

    public bool CheckForConnection()
    {
        string HtmlText = GetHtmlFromUri("http://google.com");

        if (HtmlText == string.Empty || !HtmlText.Contains("schema.org/WebPage"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Any status from 200 to 298 counts as success. Any other status, or any exception during the
    /// request, yields an empty string.
    /// </summary>
    private string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (StreamReader reader = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                    {
                        //Only the beginning of the document is read
                        char[] cs = new char[200];
                        // Read can return fewer than 200 characters, so the string is built from
                        // the actual count.
                        int read = reader.Read(cs, 0, cs.Length);
                        html = new string(cs, 0, read);
                    }
                }
            }
        }
        catch
        {
            return "";
        }
        return html;
    }
#endregion

    /// <summary>
    /// These set Application.targetFrameRate to a fixed value of 15, 30 or 60 frames per second.
    /// </summary>
    public void SetFPS_15()
    {
        Application.targetFrameRate = 15;
    }

    public void SetFPS_30()
    {
        Application.targetFrameRate = 30;
    }

    public void SetFPS_60()
    {
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// These wrap static fields, so every instance reads and writes the same id and ticket.
    /// </summary>
    public string PlayFabPlayerID { get => _playFabPlayerID; set => _playFabPlayerID = value; }
    public string PlayFabSessionTicket { get => _playFabSessionTicket; set => _playFabSessionTicket = value; }
}

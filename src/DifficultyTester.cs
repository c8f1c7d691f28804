/*
 * Measures how hard each wave is by replaying it automatically in the Test scene, with player
 * launches delayed by varying amounts. Its counters are static, so they survive each reload of the
 * scene. On each attempt CalculatePlayerStep chooses the launch delays, Update starts the delay
 * coroutines once the wave starts, and the wave's Win or Lost call leads to CheckPlayerSteps,
 * which either reloads the scene for another attempt or calls WriteResults. WriteResults appends
 * the success percentage and early-win flags to two text files, moves to the next wave (wrapping
 * after the last), resets the counters and reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;

public class DifficultyTester : MonoBehaviour {

    /// <summary>
    /// Launch delay in seconds for the next stepped attempt; it grows by step after each such
    /// attempt, and being static the sweep continues across scene reloads.
    /// </summary>
    private static float playerStep = 0;
    private static float player_2Step = 0;
    /// <summary>
    /// A float, so success / attempt in WriteResults divides as floating point.
    /// </summary>
    private static float attempt = 0;
    private static int success = 0;
    private static int waveNumber = 0;

    /// <summary>
    /// Set by Win when a win happens while playerStep is still low; written out and cleared by
    /// WriteResults.
    /// </summary>
    private static bool _winOnFirstLaunch = false;
    private static bool _winOnSecondLaunch = false;

    public bool _isLaptop;
    public bool _isStepTester;

    /// <summary>
    /// Subtracted from the wave's maximum in CheckPlayerSteps; stays 0 unless Start finds
    /// playerStep already at 2.7 or more.
    /// </summary>
    private float _adjustValue;
    /// <summary>
    /// Remaining delays before each player is launched; the coroutines count these fields down in
    /// place, so a stopped coroutine leaves the unspent time behind.
    /// </summary>
    private float _coroutineTime_01;
    private float _coroutineTime_02;

    public float step;

    /// <summary>
    /// Random-delay attempts allowed per wave when more than one player is present and step testing
    /// is off.
    /// </summary>
    private int _maxNumberOfRandomTentative = 30;
    /// <summary>
    /// Zero until CalculatePlayerStep runs, so until then Update starts only player one's
    /// coroutine.
    /// </summary>
    private int _numberOfPlayer;
    private int _timesFirstCannonShoot;
    private int _numShootingStopGame;

    private bool _isStarted;
    private bool _pause;
    private bool _firstLaserCannonHasShoot;

    public GameObject[] waves;
    GameObject level;

    /// <summary>
    /// Indexed by waveNumber, so each array needs at least as many entries as waves.
    /// </summary>
    public float[] playerMaxStep;
    public float[] player_2MaxStep;
    public float[] player_3MaxStep;

    PlayerManager playerManager;
    int maxWaveNumber;

    

    void Awake()
    {
        // Last valid index into waves; WriteResults wraps waveNumber to 0 once it passes this.
        maxWaveNumber = waves.Length - 1;
    }

    // Use this for initialization
    void Start()
    {
        playerManager = FindObjectOfType<PlayerManager>();

        // waveNumber is static, so each reload builds the wave currently under test.
        level = Instantiate(waves[waveNumber]);
        level.transform.parent = gameObject.transform;
        level.GetComponent<Wave>().MyManagerType = ManagerType.DifficultyTester;

        if (playerStep >= 2.7f)
        {
            _adjustValue = 0.05f;
        }

        // Example: a maximum of 35 gives 3 shots; the cast truncates, so any maximum under 10
        // gives 0.
        _numShootingStopGame = (int)(playerMaxStep[waveNumber] / 10);
    }

    // Update is called once per frame
    void Update()
    {
        // _isStarted makes this fire only once per scene load, and _pause holds it back while
        // paused.
        if (GetComponentInChildren<Wave>().StartGame && !_isStarted && !_pause)
        { 

            if (_numberOfPlayer == 2)
            {
                StartCoroutine("ActivatePlayer2");
                StartCoroutine("ActivatePlayer");

            }
            else
            {
                StartCoroutine("ActivatePlayer");

            }
            _isStarted = true;

        }

    }

    public void CalculatePlayerStep()
    {

            // Counts the main player plus each SecondaryPlayer found, so one secondary gives 2.
            _numberOfPlayer = FindObjectsOfType<SecondaryPlayer>().Length + 1;

        if (_numberOfPlayer == 2 && !_isStepTester)
        {
            // Each delay is drawn at random between 0 and that player's per-wave maximum.
            float player2Delay = Random.Range(0, player_2MaxStep[waveNumber]);
            float playerDelay = Random.Range(0, playerMaxStep[waveNumber]);
            _coroutineTime_01 = playerDelay;
            _coroutineTime_02 = player2Delay;


        }
        else if (_numberOfPlayer == 1)
        {

            _coroutineTime_01 = playerStep;

        }else if (_isStepTester)
        {
            // Reached with step testing and a player count other than 1: player one waits
            // playerStep and player two launches at once.
            _coroutineTime_01 = playerStep;
            _coroutineTime_02 = 0;
        }

        // Random multi-player attempts only count up; every other case also advances the sweep,
        // and because the delay is copied first, with step 0.05 the delays used run 0, 0.05, 0.10
        // and so on.
        if (_numberOfPlayer > 1 && attempt < _maxNumberOfRandomTentative && !_isStepTester)
        {
            attempt++;
        }
        else
        {
            playerStep += step;
            attempt++;
        }
    }

    //Win and Lost functions should only be called at Wave.cs
    public void Win()
    {
        success++;

        // Both flags can end up set across one wave's attempts, since they are static and only
        // WriteResults clears them.
        if(playerStep <= 0.15 && player_2Step <= 0.05)
        {
            _winOnFirstLaunch = true;
        }
        else if(playerStep <= 0.25 && player_2Step <= 0.05)
        {
            _winOnSecondLaunch = true;
        }

        FindObjectOfType<Player>()._myLine.SetPositionZero(); //...this will only work if there is one player!
        CheckPlayerSteps();
    }

    public void Lost()
    {
        FindObjectOfType<Player>()._myLine.SetPositionZero(); //...this will only work if there is one player!
        CheckPlayerSteps();
    }

    private void CheckPlayerSteps()
    {
        if (_numberOfPlayer == 1)
        {
            // Example: a maximum of 3 with _adjustValue 0.05 ends the wave's test once playerStep
            // reaches 2.95.
            if (playerStep >= (playerMaxStep[waveNumber]) - _adjustValue)
            {
                WriteResults();
                // WriteResults reloads the scene itself, so returning here avoids a second load.
                return;
            }
        }
        else if (_numberOfPlayer > 1)
        {
            // Ends after the random attempt budget is spent, or, when step testing, at the same
            // threshold as a single player.
            if(attempt >= _maxNumberOfRandomTentative || (playerStep >= (playerMaxStep[waveNumber] -_adjustValue) && _isStepTester))
            {
                WriteResults();
                return;
            }
        }

        // Any other outcome replays the same wave, with progress kept in the static fields.
        SceneManager.LoadScene("Test");
    }

    public void Pause()
    {
        _pause = true;
        playerManager.LaserShooting = true;
        // Cancels pending launches while keeping whatever delay remains in the time fields.
        StopAllCoroutines();

        // Once the first cannon has fired enough times and the first Player found is at height
        // 1.375 or lower, results are written early.
        if (_timesFirstCannonShoot >= _numShootingStopGame)
        {
            if (FindObjectOfType<Player>().gameObject.transform.position.y <= 1.375f)
            {
                WriteResults();
            }
        }
    }

    public void Restart()
    {
        Beam[] beams = FindObjectsOfType<Beam>();
        int _count = 0;

        foreach (Beam item in beams)
        {
            if (item.Dissapear)
            {
                _count++;
            }
        }

        // Resumes only when every Beam reports Dissapear; with no beams, 0 equals 0 and it resumes
        // at once.
        if(_count == beams.Length)
        {
            _pause = false;
            playerManager.LaserShooting = false;
            // Only player one's coroutine restarts, and it continues from the remaining
            // _coroutineTime_01.
            StartCoroutine("ActivatePlayer");
        }
    }

    //This function activate the player depending on the time calculated
    IEnumerator ActivatePlayer()
    {
        // A delay already at or below zero launches at once, inside the StartCoroutine call.
        while (_coroutineTime_01 > 0.0f)
        {
            _coroutineTime_01 -= Time.deltaTime;

            yield return null;
        }

        playerManager.LaunchPlayer();
    }

    //This function activate the the second player if there is, depending on the time calculated
    IEnumerator ActivatePlayer2()
    {
        while (_coroutineTime_02 > 0.0f)
        {
            _coroutineTime_02 -= Time.deltaTime;

            yield return null;
        }

        playerManager.LaunchPlayer();
    }

    //Called from this same page for writing text results
    private void WriteResults()
    {
        // _isLaptop only picks which pair of fixed paths to use; both branches write the same
        // content.
        if(_isLaptop)
        {
            // Passing true appends, so each wave adds a line instead of replacing the file.
            using (StreamWriter writer = new StreamWriter("/Users/devuser/Library/Application Support/JalmeDex Game Studio/Dashland/difficultyInfo.txt", true))
            {
                
                // Example: 6 successes over 20 attempts gives 0.3, times 100, truncated to 30.
                int percentage = (int)((success / attempt) * 100);
                writer.WriteLine(percentage);
            }

            using (StreamWriter writer1 = new StreamWriter("/Users/devuser/Library/Application Support/JalmeDex Game Studio/Dashland/checkFirstLaunch.txt", true))
            {
                // Writes 1&2 when both early-win flags are set, 2 or 1 when only one is, and No
                // when neither is.
                if(_winOnFirstLaunch || _winOnSecondLaunch)
                {
                    if(_winOnSecondLaunch)
                    {
                        if(_winOnFirstLaunch)
                        {
                            writer1.WriteLine("1&2");
                        }
                        else
                        {
                            writer1.WriteLine("2");
                        }
                    }
                    else if(_winOnFirstLaunch)
                    {
                        writer1.WriteLine("1");
                    }
                    
                }
                else
                {
                    writer1.WriteLine("No");
                }              
            }

        }
        else
        {
            using (StreamWriter writer = new StreamWriter("C:/Users/testuser/AppData/LocalLow/JalmeDex Game Studio/Dashland/difficultyInfo.txt", true))
            {
               
                int percentage = (int)((success / attempt) * 100);
                writer.WriteLine(percentage);
            }

            using (StreamWriter writer1 = new StreamWriter("C:/Users/testuser/AppData/LocalLow/JalmeDex Game Studio/Dashland/checkFirstLaunch.txt", true))
            {
                if (_winOnFirstLaunch || _winOnSecondLaunch)
                {
                    if (_winOnSecondLaunch)
                    {
                        if (_winOnFirstLaunch)
                        {
                            writer1.WriteLine("1&2");
                        }
                        else
                        {
                            writer1.WriteLine("2");
                        }
                    }
                    else if (_winOnFirstLaunch)
                    {
                        writer1.WriteLine("1");
                    }

                }
                else
                {
                    writer1.WriteLine("No");
                }
            }
        }

        

        waveNumber++;


        // Past the last wave, a separator banner is appended to both files and the index wraps to
        // 0.
        if(waveNumber > maxWaveNumber)
        {
            if(_isLaptop)
            {
                using (StreamWriter writer = new StreamWriter("/Users/devuser/Library/Application Support/JalmeDex Game Studio/Dashland/difficultyInfo.txt", true))
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("==================================================================");
                    writer.WriteLine("WAVES FINISHED, RESTART FROM THE BEGINNING");
                    writer.WriteLine("==================================================================");

                }

                using (StreamWriter writer1 = new StreamWriter("/Users/devuser/Library/Application Support/JalmeDex Game Studio/Dashland/checkFirstLaunch.txt", true))
                {
                    writer1.WriteLine(string.Empty);
                    writer1.WriteLine("==================================================================");
                    writer1.WriteLine("WAVES FINISHED, RESTART FROM THE BEGINNING");
                    writer1.WriteLine("==================================================================");

                }

            }
            else
            {
                using (StreamWriter writer = new StreamWriter("C:/Users/testuser/AppData/LocalLow/JalmeDex Game Studio/Dashland/difficultyInfo.txt", true))
                {
                    writer.WriteLine(string.Empty);
                    writer.WriteLine("==================================================================");
                    writer.WriteLine("WAVES FINISHED, RESTART FROM THE BEGINNING");
                    writer.WriteLine("==================================================================");

                }

                using (StreamWriter writer1 = new StreamWriter("C:/Users/testuser/AppData/LocalLow/JalmeDex Game Studio/Dashland/checkFirstLaunch.txt", true))
                {
                    writer1.WriteLine(string.Empty);
                    writer1.WriteLine("==================================================================");
                    writer1.WriteLine("WAVES FINISHED, RESTART FROM THE BEGINNING");
                    writer1.WriteLine("==================================================================");

                }
            }

            waveNumber = 0;       
        }

        // Clears the per-wave counters so the next wave's sweep starts from a zero delay.
        playerStep = 0;
        player_2Step = 0;
        attempt = 0;
        _winOnFirstLaunch = false;
        _winOnSecondLaunch = false;

        success = 0;
        SceneManager.LoadScene("Test");
    }

    public bool PauseBool
    {
        get { return _pause; }
        set { _pause = value; }
    }

    /// <summary>
    /// Set by other code; Pause compares it with _numShootingStopGame.
    /// </summary>
    public int TimesFirstCannonShoot
    {
        get { return _timesFirstCannonShoot; }
        set { _timesFirstCannonShoot = value; }
    }

    public bool FirstLaserCannonHasShoot
    {
        get { return _firstLaserCannonHasShoot; }
        set { _firstLaserCannonHasShoot = value; }
    }

    public int NumberOfPlayer
    {
        get { return _numberOfPlayer; }
    }
}

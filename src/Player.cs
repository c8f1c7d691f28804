/*
 * Player dash on a line. Awake picks the game manager by searching the scene in a fixed order,
 * registers the player with PlayerManager and takes its parent EnemyLine. Once CanMove is set,
 * FixedUpdate moves it out to the line's second spawn point and back. Update counts reaching x 5
 * as a launch and a later return to x 0.56 or less as a win, while any trigger hit without a
 * shield is a loss. Wins and losses go to the manager chosen by _managerType.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    public float time;
    public EnemyLine _myLine;

    private bool _shieldActive;
    private bool _canMove;
    private bool hasLaunched;
    private bool _lostAlreadyCalled;
    private bool _audioHasPlayed;

    private Vector3 startPos;
    private Vector3 endPos;
    private Animator anim;
    private float currentTime;

    private WorldManager worldManager;
    private PlayerManager playerManager;
    private DifficultyTester difficultyTester;
    private WaveTester _waveTester;
    private TutorialManager _tutorialManager;
    private ArcadeManager _arcadeManger;
    private ManagerType _managerType;

    private void Awake()
    {
        // Checked in this order, so a tester in the scene takes precedence over the game managers.
        if (FindObjectOfType<DifficultyTester>())
        {
            difficultyTester = FindObjectOfType<DifficultyTester>();
            _managerType = ManagerType.DifficultyTester;
        }
        else if (FindObjectOfType<WaveTester>())
        {
            _waveTester = FindObjectOfType<WaveTester>();
            _managerType = ManagerType.WaveTester;
        }
        else if (FindObjectOfType<WorldManager>())
        {
            // This branch leaves _managerType unchanged.
            worldManager = FindObjectOfType<WorldManager>();
        }
        else if (FindObjectOfType<ArcadeManager>())
        {
            _arcadeManger = FindObjectOfType<ArcadeManager>();
            _managerType = ManagerType.ArcadeManager;
        }
        else if (FindObjectOfType<TutorialManager>())
        {
            _tutorialManager = FindObjectOfType<TutorialManager>();
            _managerType = ManagerType.TutorialManager;
        }

        playerManager = FindObjectOfType<PlayerManager>();   

        PlayerConstruct _p = new PlayerConstruct();
        _p._gameObject = gameObject;
        _p._playerName = "Player A";
        _p._isYellowDash = false;

        playerManager.AddPlayer(_p);

        // Overwrites any _myLine set in the inspector.
        _myLine = GetComponentInParent<EnemyLine>();
    }

    // Use this for initialization
    void Start () {        
        anim = GetComponent<Animator>();
        startPos = transform.localPosition;
        // The line needs at least two spawn points.
        endPos = _myLine._spawnPoints[1].transform.localPosition;
    }

    private void FixedUpdate()
    {
        if (_canMove)
        {
            Move();
        }
    }

    // Update is called once per frame
    void Update () {

        // hasLaunched keeps a low x before any launch from counting as a win.
        if(transform.localPosition.x <= .56f && hasLaunched == true)
        {
            ResetData();

            switch (_managerType)
            {
                case ManagerType.ArcadeManager:
                    _arcadeManger.Win();
                    break;

                case ManagerType.DifficultyTester:
                    difficultyTester.Win();
                    break;

                case ManagerType.WaveTester:
                    _waveTester.Win();
                    break;

                case ManagerType.WorldManager:
                    worldManager.Win();
                    break;

                case ManagerType.TutorialManager:
                    _tutorialManager.Win();
                    break;
            }
        }

        // Checked after the win test, so the frame that first passes x 5 can't also win.
        if (transform.localPosition.x >= 5f)
        {
            hasLaunched = true;
        }

        // Played once per launch; ResetData clears the flag.
        if (transform.localPosition.x >= 7.3f && _audioHasPlayed == false)
        {
            FindObjectOfType<AudioManager>().Play_LaunchPlayer(GetComponent<AudioSource>());
            _audioHasPlayed = true;
        }
    }

    void Move()
    {                
        currentTime += Time.deltaTime;

        currentTime %= time;

        float _progress = currentTime / time;

        // Uses the same triangle wave as EnemyLine. With time 2, progress is 0.5 at 0.5 s, 1 at 1
        // s (the end point) and back to 0 at 2 s.
        _progress = (Mathf.Abs(_progress - Mathf.Floor(_progress + 0.5f)) * 2);

        transform.localPosition = Vector3.Lerp(startPos, endPos, _progress);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {        
        // Any trigger collider causes a loss; there is no tag check.
        if (_shieldActive)
        {
            return;
        }
        Lost();
    }    

    public void ResetData()
    {
        transform.localPosition = startPos;
        _canMove = false;
        _lostAlreadyCalled = false;
        hasLaunched = false;
        currentTime = 0;
        _audioHasPlayed = false;
    }

    public void Lost(bool _yellowDash = false)
    {
        // The flag makes repeated triggers report one loss until ResetData clears it.
        if (_lostAlreadyCalled == false)
        {
            switch (_managerType)
            {
                case ManagerType.ArcadeManager:
                    _arcadeManger.Lost();
                    break;

                case ManagerType.DifficultyTester:
                    difficultyTester.Lost();
                    break;

                case ManagerType.WaveTester:
                    _waveTester.Lost();
                    break;

                case ManagerType.WorldManager:
                    worldManager.Lost();
                    break;

                case ManagerType.TutorialManager:
                    _tutorialManager.Lost();
                    break;
            }

            _canMove = false;
            _lostAlreadyCalled = true;

            // A normal loss plays the Destroy animation. The yellow dash path instead blocks
            // further launches and puts the player back at its start.
            if (_yellowDash == false)
            {
                anim.SetTrigger("Destroy");
            }
            else
            {
                playerManager.canLaunch = false;
                ResetData();
            }

            // The enemy sound plays only when the Wave's DashList is empty.
            if(FindObjectOfType<Wave>().DashList.Count <= 0)
            {
                FindObjectOfType<AudioManager>().Play_EnemyDestry(GetComponent<AudioSource>());
            }
        }        
    }    

    public void MoveLine()
    {
        _myLine._move = true;
    }    

    public bool ShiedIsActive { get { return _shieldActive; } set { _shieldActive = value; } }
    public bool CanMove { get { return _canMove; } set { _canMove = value; } }
}

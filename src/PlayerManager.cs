/*
 * Keeps a list of launchable player pieces, sorted by name, and launches the current one on touch,
 * mouse or Space input while canLaunch is set. Pieces register through AddPlayer, and after each
 * add or removal NextPlayerBall makes the last entry in name order the current one. A regular
 * piece launches by enabling movement on its Player and clearing canLaunch. A yellow piece
 * launches through its SecondaryPlayer and leaves the list, which advances the current piece, and
 * tutorial hints may close or show on the way. LaunchPlayer does the same launch without input and
 * is skipped while LaserShooting is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// Polled by Update. Only a regular launch clears it, so several yellow pieces can be launched
    /// one input at a time while it stays true.
    /// </summary>
    public bool canLaunch;

    /// <summary>
    /// The current player is always the last entry. For example, entries "Player A" and "Player C"
    /// make C current; once C launches and is removed, A becomes current.
    /// </summary>
    public List<PlayerConstruct> _players = new List<PlayerConstruct>();
    PlayerConstruct _currentPlayer;

    Button _powerupsButton;
    Hint _hint;

    bool _laserShooting;

    // Start is called before the first frame update
    void Start()
    {
        // The button is cached only when a PowerUp exists, and PlayerHasLaunched repeats that
        // check before it touches the button.
        if (FindObjectOfType<PowerUp>())
        {
            _powerupsButton = FindObjectOfType<PowerUp>()._button.GetComponent<Button>();
        }
        _hint = FindObjectOfType<Hint>();
    }

    // Update is called once per frame
    void Update()
    {
        if (canLaunch)
        {
            LaunchPlayerFromInput();
        }
    }

    public void AddPlayer(PlayerConstruct player)
    {
        _players.Add(player);
        // Sorting on every add makes the launch order independent of the order in which pieces
        // register.
        _players.Sort((x, y) => string.Compare(x._playerName, y._playerName));
        NextPlayerBall();
    }

    public void LaunchPlayerFromInput()
    {
        // The touch path needs exactly one touch in its Began phase. Mouse and Space are checked
        // only when the touch count is not one. GetKey is true on every frame Space is held, while
        // GetMouseButtonDown fires once per press.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                // Only touches inside a vertical band count. On a 1920-pixel-tall screen, y must
                // be above 210 and below about 1750.
                if (touch.position.y > Screen.height * 0.109375f)
                {
                    if (touch.position.y < Screen.height * 0.911458f)
                    {
                        // _currentPlayer is set only by NextPlayerBall, so a player must have been
                        // added before any input is handled.
                        if (!_currentPlayer._isYellowDash) //LAUNCH THE PLAYER
                        {
                            PlayerHasLaunched();
                        }
                        else if (_currentPlayer._isYellowDash) //LAUNCH THE YELLOW SECONDARY PLAYER
                        {
                            SecondPlayerHasLaunched();
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Space))
        {
            if (!_currentPlayer._isYellowDash) //LAUNCH THE PLAYER
            {
                PlayerHasLaunched();
            }
            else if (_currentPlayer._isYellowDash) //LAUNCH THE YELLOW SECONDARY PLAYER
            {
                SecondPlayerHasLaunched();
            }
        }
    }

    void PlayerHasLaunched()
    {
        _currentPlayer._gameObject.GetComponent<Player>().CanMove = true;
        canLaunch = false;
        if (FindObjectOfType<PowerUp>())
        {
            _powerupsButton.interactable = false;
        }

        // _hint is found once in Start and must exist here.
        if (_hint._hintOpen)
        {
            _hint.CloseHint();
        }

        FindObjectOfType<AudioManager>().Play_LaunchPlayer(GetComponent<AudioSource>());
    }

    void SecondPlayerHasLaunched()
    {
        _currentPlayer._gameObject.GetComponent<SecondaryPlayer>().Launch();
        _currentPlayer._gameObject.GetComponent<Animator>().SetTrigger("Idle");
        // Removing the piece and then calling NextPlayerBall moves to the new last entry. If the
        // list is now empty, _currentPlayer still refers to the piece just launched.
        _players.Remove(_currentPlayer);
        NextPlayerBall();

        GameManager gm = FindObjectOfType<GameManager>();

        // In the Adventure scene with the secondary-player tutorial on, any open hint closes, and
        // the "YellowSecond" hint is shown only the first time, as recorded on GameManager.
        // Otherwise, the configured level closes the hint once.
        if (SceneManager.GetActiveScene().name == "Adventure" && FindObjectOfType<WorldManager>().SecPlayerTutorial)
        {
            _hint.CloseHint();

            if (!gm._yellowFirstHintSeen)
            {
                _hint.SendHint("YellowSecond");
                gm._yellowFirstHintSeen = true;
            }
        }
        else
        {
            if (WorldManager._levelToPlay == gm._yellowSecHintLvl && !gm._yellowSecHintSeen)
            {
                _hint.CloseHint();
                gm._yellowSecHintSeen = true;
            }
        }

    }

    public void ExplodeSecondaryPlayer(PlayerConstruct _dashToDestroy)
    {
        // If the removed entry was the last one, NextPlayerBall moves the current player to the
        // new last entry.
        _players.Remove(_dashToDestroy);
        _players.Sort((x, y) => string.Compare(x._playerName, y._playerName));
        NextPlayerBall();
    }

    public void NextPlayerBall()
    {
        // An empty list leaves _currentPlayer unchanged.
        if (_players.Count > 0)
            _currentPlayer = _players[_players.Count - 1];
    }

    public void LaunchPlayer()
    {
        // Unlike the input path, this skips the hint, the sound, the power-up button and the Idle
        // animator trigger.
        if (!_laserShooting)
        {
            if (!_currentPlayer._isYellowDash) //LAUNCH THE PLAYER
            {
                _currentPlayer._gameObject.GetComponent<Player>().CanMove = true;
                canLaunch = false;
            }
            else if (_currentPlayer._isYellowDash) //LAUNCH THE YELLOW SECONDARY PLAYER
            {
                _currentPlayer._gameObject.GetComponent<SecondaryPlayer>().Launch();
                _players.Remove(_currentPlayer);
                NextPlayerBall();
            }
        }
    }

    public bool LaserShooting { get => _laserShooting; set => _laserShooting = value; }
}

/// <summary>
/// Pairs a launchable GameObject with the name used for sorting and a flag that sends launches
/// through SecondaryPlayer.
/// </summary>
public class PlayerConstruct
{

    public GameObject _gameObject;
    public string _playerName;
    public bool _isYellowDash;
}

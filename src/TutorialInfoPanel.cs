using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

/*
 * This class was made to keep track of the player that is playing the tutorial.
 * Change between each stage and instantiates the level.
 * Uses the game systems and methods in a reduce manner.
 */

public class TutorialInfoPanel  : MonoBehaviour {

    public Text _prize;
    public GameObject _coverPanel;
    public GameObject _tutorialProgressBar,_tutorialLives;
    public GameObject _lives, _progressBar;
    public Money _money;

    private int _currentMoney;

    private Hint _hint;
    private Animator _anim;

    private void Start()
    {
        _anim = GetComponent<Animator>();
        //BI
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Tutorial");
        _hint = FindObjectOfType<Hint>();
    }

    /// <summary>
    /// Manages the current state the player is passing.
    /// All logic is called throw here.
    /// </summary>
    public void TransitionAction()
    {
        // The animator's State integer drives the tutorial steps from 1 through 6. Each step here
        // advances it by one, and state 6 or any unknown state only hides the cover panel.
        switch (_anim.GetInteger("State"))
        {
            case 1:
                _anim.SetInteger("State", 2);
                // Leaving state 1 is what first lets the player move.
                FindObjectOfType<Player>().CanMove = true;
                _hint.CloseHint();
                break;
            case 2:
                _anim.SetInteger("State", 3);
                break;
            case 3:
                _anim.SetInteger("State", 4);
                _tutorialLives.SetActive(false);
                break;
            case 4:
                // The first real wave replaces the first level's wave, which is destroyed.
                FindObjectOfType<TutorialManager>().InstantiateNewWave(false);
                _anim.SetInteger("State", 5);
                _hint.SendHint("RedFirst");
                _progressBar.SetActive(true);
                _lives.SetActive(true);
                _tutorialProgressBar.SetActive(false);
                break;
            case 5:
                // Shows the tutorial money before the completion flag is set and the completion
                // events are reported.
                _money.moneyText.text = GameManager.userMoney.ToString();
                // Setting this flag makes the splash screen load the configured scene instead of
                // the tutorial from now on.
                GameManager._tutorialComplete = true;
                _anim.SetInteger("State", 6);
                //BI
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Tutorial");
                FindObjectOfType<AudioManager>().Play_GameOver(GetComponent<AudioSource>(), "win");
                FindObjectOfType<GameManager>().SendGoldCollected(GameManager.userMoney, "Tutorial", "complete");
                break;
        }
        // The cover panel is hidden after every transition, whichever state was handled.
        _coverPanel.SetActive(false);
    }

    /// <summary>
    /// Calculate the amount of tutorial money to be print in the UI.
    /// </summary>
    public void IncreaseMoneyFromLevel()
    {
        // Captures the balance before the 250 bonus so the money display can animate from the old
        // value to the new one.
        _currentMoney = GameManager.userMoney;
        FindObjectOfType<GameManager>().IncreaseUserMoney(250);
        _money.UpdateMoney("Increase", _currentMoney, GameManager.userMoney);
    }

    /// <summary>
    /// Signals the tutorial manager to start with the game logic.
    /// </summary>
    public void StartGame()
    {
        FindObjectOfType<TutorialManager>().InstantiateNewWave(false);
    }

    /// <summary>
    /// Used by button in the UI to load the home screen.
    /// </summary>
    public void LoadHome()
    {
        FindObjectOfType<GameManager>().LoadHome();
    }

    /// <summary>
    /// Get and Set functionality of the animator.
    /// </summary>
    public Animator Anim
    {
        get
        {
            return _anim;
        }

        set
        {
            _anim = value;
        }
    }

    public void SendStartTutInt()
    {
        _hint.SendHint("StartTutorial");
    }

}

using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using SVGImporter;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Win and lose panel for all modes; the animator triggers pick the layout for each mode.
/// </summary>
public class GameOverPanel : MonoBehaviour
{
    public Money _money;//Keeps track of the user's money
    public GameObject _rechargeLife;//Object that will call a method to ask the user to watch an video to get another life
    public Text _prize;//Prize that the user will receive for finishing a level
    public AdsBanner _winAdsBanner;//Adds banner for when the player wins
    public AdsBanner _lostAdsBanner;//Adds banner for when the player loses

    private Animator _anim;
    private int _levelSuccPrize;
    private int _levelSuccPrizeDefaultValue = 25;

    private void Awake()
    {
        _levelSuccPrize = _levelSuccPrizeDefaultValue;
        // The remote value takes precedence, with 25 as the fallback.
        _levelSuccPrize = RemoteSettings.GetInt("amount_level_prize", _levelSuccPrizeDefaultValue);
    }

    void Start()
    {
        _anim = GetComponent<Animator>();//Assign the contoller
    }

    /******************METHODS CALLED BY OTHER CLASSES*****************/
    public void Win(string _mode)//Called by WorldManager When the user win a hole in any Hole
    {
        _money.moneyText.text = GameManager.userMoney.ToString();
        _prize.text = "+" + _levelSuccPrize.ToString();

        _winAdsBanner.gameObject.SetActive(true);
        _winAdsBanner.LoadAds(AdPlacement.Win);
        _lostAdsBanner.gameObject.SetActive(false);

        if (_mode == "play") {
            _anim.SetTrigger("Win");
        } else if (_mode == "replay") {
            _anim.SetTrigger("WinReplay");    
        } else if (_mode == "arcade") {
            _anim.SetTrigger("WinArcade");
        }
    }

    public void Lost()//Called when the user lose the game
    {
        _money.moneyText.text = GameManager.userMoney.ToString();//Update the money amount

        // In arcade mode a life cannot be bought back, so the recharge option is hidden.
        if (FindObjectOfType<ArcadeManager>()) {
            _anim.SetTrigger("LostNoLife");
            _rechargeLife.SetActive(false);
        } else {
            _anim.SetTrigger("Lost");
        }

        _lostAdsBanner.LoadAds(AdPlacement.Lost);//Check if the ad banner that ask the user to watch the video to get a new life is ready

        // Buying a life costs 100 gold, matching PayForLife; below that the button is dimmed and
        // disabled.
        if (GameManager.userMoney < 100)//Check if the user have enough gold coins to re-no-life
        {//Dim the yellow part of the button to say that is unaccessible
            foreach (SVGImage _img in _rechargeLife.GetComponentsInChildren<SVGImage>())
            {
                _img.color = new Color(_img.color.r, _img.color.g, _img.color.b, 0.7f);
            }

            _rechargeLife.GetComponent<Button>().interactable = false;
        }
    }

    public void RechargeLife()//Method called by the banner button that will replay a level
    {
        if (GameManager.userMoney >= 100) {
            _rechargeLife.GetComponent<Button>().interactable = false;
            _anim.SetTrigger("Disappear");
        }
    }

    public void AddReward()
    {
        _anim.SetTrigger("AddReward");
        _prize.text = "+" + AdManager._adReward.ToString();//Update the text to show to the user how many gold coins he will receive

        // Re-enabled after an ad reward only outside arcade, where the recharge option applies.
        if ((GameManager.userMoney >= 100) && (!FindObjectOfType<ArcadeManager>()))//Check if the user have enough gold coins to re-lose
        {//Make the yellow part of the button visible
            foreach (SVGImage _img in _rechargeLife.GetComponentsInChildren<SVGImage>()) {
                _img.color = new Color(_img.color.r, _img.color.g, _img.color.b, 1f);
            }

            _rechargeLife.GetComponent<Button>().interactable = true;
        }
    }

    public void IncreaseMoneyFromAds()//Update the money value
    {
        // Animates from the amount before the ad reward, which is assumed already added to
        // userMoney.
        _money.UpdateMoney("Increase", GameManager.userMoney - AdManager._adReward, GameManager.userMoney);
    }

    public void IncreaseMoneyFromLevel()
    {
        // The text animation starts before the money is actually increased on the next line.
        _money.UpdateMoney("Increase", GameManager.userMoney, GameManager.userMoney + _levelSuccPrize);
        FindObjectOfType<GameManager>().IncreaseUserMoney(_levelSuccPrize);
    }

    public void LoadNewWave()//Called when the user click to play the hole again
    {
        FindObjectOfType<WorldManager>().GameAction("rechargelife");
    }

    //************WORLD MANAGER METHODS*********/
    public void WorldWin(string _mode)//Called by WorldManager When the user win the level
    {
        _money.moneyText.text = GameManager.userMoney.ToString();//Update the money text

        if (_mode == "play") {
            _anim.SetTrigger("WorldWin");//Start animation
        } else {
            _anim.SetTrigger("WorldWinReplayMode");
        }
    }

    public void LoadNextWorld()
    {
        FindObjectOfType<TransitionPanel>().LoadNextWorld();//Load next world scene
    }

    public void EnableRechargeLifeBttn() {
        if (GameManager.userMoney >= 100) {
            _rechargeLife.GetComponent<Button>().interactable = true;
        }
    }

    public void PayForLife() {
        _money.DecreaseValue(100);
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "gold", 100, "recharge_life", "life");
    }
}

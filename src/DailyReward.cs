using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home's daily reward popup: opens on a new server day, its boxes reveal the gold and offer the
/// daily ad, and closing it grants the gold.
/// </summary>
public class DailyReward : MonoBehaviour
{
    public int _rewardGold = 50;//Gold the daily reward gives
    public Text _rewardText;//Gold shown by the boxes
    public AdsBanner _adsBanner;//Banner of the daily ad, loaded by the first box flash

    private HomeCoverPanel _cover;

    private void Start()
    {
        _cover = FindObjectOfType<HomeCoverPanel>();
    }

    private void Update()
    {
        // GameManager sets the flag when the server day, asked after the login, is past the saved
        // reward day. The cover holds one popup at a time, so this one waits until the cover is
        // free (the rate popup may open first); closing it clears the flag.
        if (GameManager._activateDailyReward && !_cover.GetComponent<Button>().interactable)
        {
            _cover.Appear("Daily");
        }
    }

    public void Appear()//Called by HomeCoverPanel
    {
        _rewardText.text = "+" + _rewardGold.ToString();
        GetComponent<Animator>().SetTrigger("Appear");
    }

    public void LoadVideo()//Called by the first RewardBox flash
    {
        _adsBanner.LoadAds(AdPlacement.Daily);
    }

    public void ClosePopup()//Called by HomeCoverPanel when the cover is tapped
    {
        GetComponent<Animator>().SetTrigger("Disappear");

        // Granted once a day: the cleared flag keeps a second close from paying again.
        if (GameManager._activateDailyReward)
        {
            GameManager._activateDailyReward = false;
            FindObjectOfType<GameManager>().IncreaseUserMoney(_rewardGold);//Also saves the reward day set by GameManager
        }
    }
}

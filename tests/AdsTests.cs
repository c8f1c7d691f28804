/*
 * Plays arcade levels through ArcadeScene and sets Advertisement.ViewerResult and AdsAvailable to
 * check what each rewarded-ad entry point gives. The win panel banner adds AdManager._adReward
 * gold, which is saved and shown after the panel's animation event. The reward popup's ad adds a
 * life instead of gold and hides its ad icon until the next level's popup. With no ad ready,
 * neither the popup nor the lost panel offers one. Gold starts at 1 in these cases, and the money
 * checks rely on that.
 */
using System;
using System.IO;
using SVGImporter;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>Rewarded ads, gold from the game over panels and a life from the arcade reward popup.</summary>
public class AdsTests : LoggedGameTest
{
    /// <summary>
    /// The scene of the case being run; each case sets it with ArcadeScene.Launch.
    /// </summary>
    ArcadeScene s;

    /// <summary>
    /// A banner counts as offered only when all three hold: the button is clickable, and both its
    /// SVG icon and its gold text are enabled. The no-ad case expects all three to be off.
    /// </summary>
    static bool Shown(AdsBanner banner) =>
        banner.GetComponent<Button>().interactable && banner.GetComponentInChildren<SVGImage>().enabled && banner._moneyQuantity.enabled;

    [Fact]
    public void WinPanelBannerShowsWhenAnAdIsReady_AWatchedAdAddsItsGoldSavedAndShown()
    {
        s = ArcadeScene.Launch(1, 1);//The arcade's one wave: winning it ends the arcade on the win panel
        s.WinWave();
        Animator panel = s.GameOver.GetComponent<Animator>();
        Assert.True(panel.TriggerSet("WinArcade"));
        AdsBanner banner = s.GameOver._winAdsBanner;
        Assert.True(banner.gameObject.activeSelf);
        Assert.False(s.GameOver._lostAdsBanner.gameObject.activeSelf);
        Assert.True(Shown(banner));
        Assert.Equal("+" + AdManager._adReward, banner._moneyQuantity.text);

        // A video skipped before its end gives nothing
        Advertisement.ViewerResult = ShowResult.Skipped;
        banner.PlayAds();
        // Gold stays at its starting 1, and the panel gets no AddReward trigger.
        Assert.Equal(1, GameManager.userMoney);
        Assert.False(panel.TriggerSet("AddReward"));

        Advertisement.ViewerResult = ShowResult.Finished;
        banner.PlayAds();
        // Advertisement.Shown records every video played, the skipped one included, hence 2.
        Assert.Equal(2, Advertisement.Shown.Count);
        // With starting gold of 1, the total is 1 + _adReward. The ad is counted as an arcade ad
        // (_arcAdCount 1), not an adventure one.
        int total = 1 + AdManager._adReward;
        Assert.Equal(total, GameManager.userMoney);
        UserData saved = Saved();
        Assert.Equal(total, saved._userMoney);
        Assert.Equal(1, saved._arcAdCount);
        Assert.Equal(0, saved._advAdCount);
        Assert.True(panel.TriggerSet("AddReward"));
        Assert.Equal("+" + AdManager._adReward, s.GameOver._prize.text);
        s.GameOver.IncreaseMoneyFromAds();//The "AddReward" animation's event
        // Forty frames give the money display time to reach the new total after the animation
        // event.
        Host.Frame(40);
        Assert.Equal(total.ToString(), s.GameOver._money.moneyText.text);
        NoErrors();
    }

    [Fact]
    public void ArcadeRewardPopupAdGivesOneLifeAndHidesTheAdIcon_UntilTheNextPopup()
    {
        s = ArcadeScene.Launch(3, 1);
        s.WinWave();
        // The popup opens some frames after the win, so its Open trigger is waited for, for up to
        // 200 frames.
        Assert.True(s.Until(() => s.RewardPopup.GetComponent<Animator>().TriggerSet("Open"), 200));
        Assert.True(s.RewardPopup._advElement.activeSelf);
        Assert.False(s.RewardPopup._noAdvElement.activeSelf);
        Assert.True(s.RewardPopup._adBttn.interactable);

        int lives = s.Manager.Life;
        // Watching the ad adds one life to both the count and its text, hides the ad icon and
        // text, moves the life icon to x 0, and saves one arcade ad.
        s.RewardPopup.ShowAdvertisement();
        Assert.Equal(lives + 1, s.Manager.Life);
        Assert.Equal((lives + 1).ToString(), s.Manager._lifeQuantity.text);
        Assert.False(s.RewardPopup._adIcon.activeSelf);
        Assert.False(s.RewardPopup._adText.activeSelf);
        Assert.Equal(0f, s.RewardPopup._lifeIcon.transform.localPosition.x);
        Assert.Equal(1, Saved()._arcAdCount);
        Assert.Equal(1, GameManager.userMoney);//The ad's reward is the life, no gold

        // The next level's popup offers its ad again
        s.RewardPopup.LoadNewLevel();
        Assert.True(s.RewardPopup._adIcon.activeSelf);
        // LoadNewLevel brings the ad icon back and returns the life icon to x 60.
        Assert.Equal(60f, s.RewardPopup._lifeIcon.transform.localPosition.x);
        // The Open trigger is consumed here; TriggerSet after the next win then shows the popup
        // was opened again for the new level.
        Assert.True(s.RewardPopup.GetComponent<Animator>().ConsumeTrigger("Open"));
        s.WinWave();
        Assert.True(s.Until(() => s.RewardPopup.GetComponent<Animator>().TriggerSet("Open"), 200));
        Assert.True(s.RewardPopup._advElement.activeSelf);
        NoErrors();
    }

    [Fact]
    public void WithNoAdReady_PopupAndLostPanelOfferNone()
    {
        // This is set before Launch so the scene sees no ad from its start.
        Advertisement.AdsAvailable = false;
        s = ArcadeScene.Launch(2, 1);
        s.WinWave();
        Assert.True(s.Until(() => s.RewardPopup.GetComponent<Animator>().TriggerSet("Open"), 200));
        Assert.False(s.RewardPopup._advElement.activeSelf);
        Assert.True(s.RewardPopup._noAdvElement.activeSelf);

        s.RewardPopup.LoadNewLevel();
        // Waves are lost, with a settle after each, until no life is left, which brings the lost
        // panel with LostNoLife.
        while (s.Manager.Life > 0)
        {
            s.LoseWave();
            s.Settle();
        }
        AdsBanner banner = s.GameOver._lostAdsBanner;
        Assert.True(s.GameOver.GetComponent<Animator>().TriggerSet("LostNoLife"));
        Assert.False(banner.GetComponent<Button>().interactable);
        Assert.False(banner.GetComponentInChildren<SVGImage>().enabled);
        Assert.False(banner._moneyQuantity.enabled);
        // Playing the disabled banner shows no video and gives no gold.
        banner.PlayAds();
        Assert.Empty(Advertisement.Shown);
        Assert.Equal(1, GameManager.userMoney);
        NoErrors();
    }
}

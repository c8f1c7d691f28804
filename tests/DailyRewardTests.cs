/*
 * Checks the daily reward on the Home scene. The splash flags a new day by comparing against the
 * last claim time. The cover shows the rate popup first and the reward after it. The reward box's
 * flash offers the daily video only once. The gold is granted and saved when the cover closes.
 * Gold is checked both in memory and in the saved user file.
 */
using System;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The daily reward.</summary>
public class DailyRewardTests : HomeTest
{
    /// <summary>
    /// The daily ad banner's button; whether it is interactable shows whether the video is offered.
    /// </summary>
    Button Banner => s.Daily._adsBanner.GetComponent<Button>();

    [Fact]
    public void NewServerDay_HomeOpensThePopupOnceTheRatePopupCloses_TheBoxRevealsAndOffersTheAdOnce_ClosingGrantsTheGold()
    {
        GameManager._dailyRewardTime = DateTime.Now.AddYears(-1);//The last claim on the same day of the month
        LaunchSplash(12, () => Gm.LoginIntoFacebook());
        // A claim a year back counts as a new day, so the splash sets the flag.
        Assert.True(GameManager._activateDailyReward);
        PlayToHome();
        Assert.True(s.RatePopup.TriggerSet("Appear"));
        Assert.False(s.Daily.GetComponent<Animator>().TriggerSet("Appear"));
        // The daily popup shows only after the rate popup's cover closes.
        s.Cover.Disappear();
        Host.Frame();
        Assert.True(s.Cover.GetComponent<Button>().interactable);
        Assert.True(s.Daily.GetComponent<Animator>().TriggerSet("Appear"));
        Assert.True(s.Cover.GetComponent<Animator>().TriggerSet("Appear"));
        Assert.Equal("+50", s.Daily._rewardText.text);
        // The day's 50 gold is shown but not yet given.
        Assert.Equal(0, GameManager.userMoney);

        s.Box.ShowFlash();
        Assert.True(s.Box._flash.TriggerSet("Appear"));
        Assert.True(s.Box._reward.ConsumeTrigger("Appear"));
        Assert.True(Banner.interactable);
        Assert.True(s.Daily._adsBanner.GetComponentInChildren<SVGImage>().enabled);
        Assert.Equal("+20", s.Daily._adsBanner._moneyQuantity.text);

        // The daily video adds its gold once; the box's next flash doesn't offer it again
        s.Daily._adsBanner.PlayAds();
        // The video gives its 20 gold at once and raises the shown reward to 50 + 20.
        Assert.Equal(20, GameManager.userMoney);
        Assert.Equal("+70", s.Daily._rewardText.text);
        Assert.False(Banner.interactable);
        s.Box.ShowFlash();
        Assert.True(s.Box._reward.TriggerSet("Appear"));
        Assert.False(Banner.interactable);
        // Only one ad was shown over the whole test.
        Assert.Single(Advertisement.Shown);

        // Tapping the cover closes it: the day's gold is granted and saved with the reward day
        s.Cover.Disappear();
        Assert.True(s.Daily.GetComponent<Animator>().TriggerSet("Disappear"));
        Assert.False(GameManager._activateDailyReward);
        // Closing gives the 50 on top of the 20, so 70 is saved, with today as the claim date.
        Assert.Equal(70, Saved()._userMoney);
        Assert.Equal(DateTime.Now.Date, Saved()._dailyRewardTime.Date);
        // A second close grants nothing more.
        s.Cover.Disappear();
        Assert.Equal(70, GameManager.userMoney);
        NoErrors();
    }

    [Fact]
    public void SameServerDayOpensNothing_WithNoAdTheBoxOffersNoVideo()
    {
        // A claim one minute ago falls on the same day.
        GameManager._dailyRewardTime = DateTime.Now.AddMinutes(-1);
        LaunchSplash(3, () => Gm.LoginIntoFacebook());
        Assert.False(GameManager._activateDailyReward);
        PlayToHome();
        Assert.False(s.Daily.GetComponent<Animator>().TriggerSet("Appear"));
        Assert.False(s.Cover.GetComponent<Animator>().TriggerSet("Appear"));

        // A new day with no ad to be had: the box offers no video, closing still grants the day's gold
        Advertisement.AdsAvailable = false;
        // The flag is forced on so the popup can be opened by hand.
        GameManager._activateDailyReward = true;
        s.Cover.Appear("Daily");
        s.Box.ShowFlash();
        Assert.False(Banner.interactable);
        Assert.False(s.Daily._adsBanner._moneyQuantity.enabled);
        s.Cover.Disappear();
        // Closing still gives the 50, with no video gold added.
        Assert.Equal(50, Saved()._userMoney);
        NoErrors();
    }
}

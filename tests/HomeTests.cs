/*
 * Drives the Home scene through the test host. Each fact reaches Home with a chosen progress
 * through ToHome, works the scene objects gathered in s, and advances time with Host.Frame. It
 * then checks animator triggers, saved user data and the scene that loads next. Relaunch and
 * Reinstall begin a new phase inside the same fact, and every fact ends with NoErrors, so a
 * passing flow must also have logged nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The Home scene.</summary>
public class HomeTests : HomeTest
{
    [Fact]
    public void StartOpensTheRatePopupPastLevel8_ElseTheLinkPopupPastLevel3()
    {
        // Progress 9 is the case the test name calls past level 8. The rate popup appears together
        // with the cover, and the link popup stays shut.
        ToHome(9);
        Assert.True(s.RatePopup.TriggerSet("Appear"));
        Assert.True(s.Cover.GetComponent<Animator>().TriggerSet("Appear"));
        Assert.False(s.FBPopup.TriggerSet("Appear"));

        // Tapping the cover closes it as a "later" answer, saved with the session count restarted
        s.Cover.Disappear();
        Assert.True(s.RatePopup.TriggerSet("Disappear"));
        // The answer and the session counter are read back from saved data, not from memory, so
        // the "Later" choice must already be written when the cover closes.
        Assert.Equal("Later", Saved()._rateUs);
        Assert.Equal(0, Saved()._numOfSession);

        // "Later" asks again on the tenth session after it
        for (int session = 1; session <= 10; session++)
        {
            Relaunch();
            ToHome(9);
            // Comparing against session == 10 requires relaunches 1 to 9 after the "Later" answer
            // to show nothing, and only the tenth to raise the popup again.
            Assert.Equal(session == 10, s.RatePopup.TriggerSet("Appear"));
        }

        Reinstall();
        // After the reinstall, progress 5 is below the rate threshold but past the link one. The
        // link popup and its cover appear, the hint flag is raised, and the rate popup stays
        // hidden.
        ToHome(5);
        Assert.True(s.FBCover.TriggerSet("Appear"));
        Assert.True(s.FBPopup.TriggerSet("Appear"));
        Assert.True(s.Manager._FBPopupHint);
        Assert.False(s.RatePopup.TriggerSet("Appear"));
        NoErrors();
    }

    [Fact]
    public void CarouselShowsTheNextLevelOfWorld1_World2Locked_PlayingWorld1LoadsItsNextLevel()
    {
        ToHome(4);
        Host.Frame(5);
        // With progress 4 the carousel label reads 5/15 for world 1, and only world 1's play
        // button is active while world 2's stays off.
        Assert.Equal("5/15", s.Worlds._levelText.text);
        Assert.True(s.Worlds._levelText.enabled);
        Assert.False(s.Worlds._worldLock.activeSelf);
        Assert.True(s.Worlds.bttn[0].gameObject.activeSelf);
        Assert.False(s.Worlds.bttn[1].gameObject.activeSelf);

        // Swiped to world 2: the panel snaps to it and shows its lock
        s.Worlds.StartDrag();
        // The drag leaves the panel at -280, nearer world 2's page at -300 than world 1's at 0.
        // After release and 100 frames it must settle within a unit of -300, with the lock shown
        // and the level label hidden.
        s.Worlds.panel.anchoredPosition = new Vector2(-280, 0);
        Host.Frame();
        s.Worlds.EndDrag();
        Host.Frame(100);
        Assert.InRange(s.Worlds.panel.anchoredPosition.x, -301f, -299f);
        Assert.True(s.Worlds._worldLock.activeSelf);
        Assert.False(s.Worlds._levelText.enabled);
        // The progress indicator focus follows the page: index 1 for world 2 gains it and index 0
        // loses it.
        Assert.True(FindProgress(1).GetBool("Focus"));
        Assert.False(FindProgress(0).GetBool("Focus"));

        // A locked world doesn't play; world 1 plays its next level through the circle transition
        s.Worlds.PlayLevel(2);
        Assert.False(s.Circle.GetComponent<Animator>().TriggerSet("Appear"));
        s.Worlds.PlayLevel(1);
        Assert.True(s.Circle.GetComponent<Animator>().TriggerSet("Appear"));
        Assert.Equal(1, WorldManager._world);
        // The carousel showed level 5, yet _levelToPlay is 4, so the stored value is the
        // zero-based index of the level to play.
        Assert.Equal(4, WorldManager._levelToPlay);
        NoErrors();
    }

    /// <summary>
    /// Reads the animator of progress indicator i, where index 0 is world 1 and index 1 is world 2,
    /// as the focus checks after the swipe show.
    /// </summary>
    Animator FindProgress(int i) => Object.FindObjectOfType<ProgressController>()._progress[i].GetComponent<Animator>();

    [Fact]
    public void ArcadeLockedBelowLevel3_OpensAbove_LevelsAndShopMarkedOpenedAndSaved()
    {
        // Progress 2 keeps arcade locked. Opening it raises the arcade popup instead of the
        // transition, and one frame later the active scene is still Home.
        ToHome(2);
        Assert.True(s.Adapter._arcadeLock.activeSelf);
        s.Manager.OpenScene("Arcade");
        Assert.True(s.ArcadePopup.TriggerSet("Appear"));
        Assert.False(s.Transition.GetComponent<Animator>().TriggerSet("Appear"));
        Host.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        s.Cover.Disappear();
        Assert.True(s.ArcadePopup.TriggerSet("Disappear"));

        Reinstall();
        ToHome(3);
        Assert.False(s.Adapter._arcadeLock.activeSelf);
        // With progress 3 arcade unlocks. Both attention badges show because neither Arcade nor
        // Levels has been opened since the reinstall.
        Assert.True(s.Adapter._attentionBadges[0].activeSelf);//Arcade never opened
        Assert.True(s.Adapter._attentionBadges[1].activeSelf);//Levels never opened
        s.Manager.OpenScene("Levels");
        Assert.Equal("Levels", LoadThroughTransition());
        // Arriving in Levels must already have saved the opened flag, read back through Saved().
        Assert.True(Saved()._replayLevelsHasOpened);

        // The back key leaves Levels for Home, whose transition now runs fast
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Home", LoadThroughTransition());
        Host.Frame();
        Assert.Equal(11.25f, s.Transition.GetComponent<Animator>().GetFloat("Speed"));
        // Back on Home, the Levels badge is gone because its opened flag is now set.
        Assert.False(s.Adapter._attentionBadges[1].activeSelf);

        s.Manager.OpenScene("Shop");
        Assert.Equal("Shop", LoadThroughTransition());
        Assert.True(Saved()._shopHasOpened);
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Home", LoadThroughTransition());
        Host.Frame();

        s.Manager.OpenScene("Arcade");
        // Unlocked arcade skips the popup and loads through the transition like the other scenes.
        Assert.False(s.ArcadePopup.TriggerSet("Appear"));
        Assert.Equal("Arcade", LoadThroughTransition());
        NoErrors();
    }

    [Fact]
    public void OptionsToggleSound_RatedOpensTheStore_BackKeyQuits()
    {
        ToHome(3);
        // Sound starts on. The first toggle clears AudioManager's flag and the saved one and swaps
        // which of the two icons is active; the second toggle restores the flag and the icons.
        Assert.True(s.Options._soundOn.activeSelf);
        s.Cover.Appear("Option");
        Assert.True(s.OptionPanel.TriggerSet("Open"));
        Assert.True(s.Cover.GetComponent<Animator>().TriggerSet("Menu"));
        s.Options.TurnOn_Off_Sound();
        Assert.False(AudioManager._soundOn);
        Assert.False(Saved()._soundOn);
        Assert.True(s.Options._soundOff.activeSelf);
        Assert.False(s.Options._soundOn.activeSelf);
        s.Options.TurnOn_Off_Sound();
        Assert.True(AudioManager._soundOn);
        Assert.True(s.Options._soundOn.activeSelf);
        Assert.False(s.Options._soundOff.activeSelf);
        s.Cover.Disappear();
        Assert.True(s.OptionPanel.TriggerSet("Close"));
        // Closing the panel through the cover also leaves the cover's button non-interactable.
        Assert.False(s.Cover.GetComponent<Button>().interactable);

        s.Manager.RateUsAction("Rated");
        // A "Rated" answer opens exactly one URL, the store link, and saves the answer.
        Assert.Equal(new[] { GameManager._playStoreLink }, Application.openedURLs.ToArray());
        Assert.Equal("Rated", Saved()._rateUs);

        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        // With no panel open on Home, the escape key quits the application exactly once.
        Assert.Equal(1, Application.quitCalls);
        NoErrors();
    }

    [Fact]
    public void DemoDashHittingTheHomePlayerIsReplacedByANewOne()
    {
        ToHome(3);
        Transform line = s.DemoDash.transform.parent;
        // Both dashes are started by hand, and 10 frames later the demo dash must be moving.
        s.DemoDash.SendMessage("StartToMove");//Animation event at the end of its appearing
        s.HomePlayerDash.SendMessage("StartToMove");
        Host.Frame(10);
        Assert.True(s.DemoDash.move);

        // Sending the demo dash's collider into the home player's trigger handler reproduces their
        // collision. Both dashes receive Destroy and stop moving.
        s.HomePlayer.SendMessage("OnTriggerEnter2D", s.DemoDash.GetComponentInChildren<Collider2D>());
        Assert.True(s.HomePlayerDash.GetComponent<Animator>().TriggerSet("Destroy"));
        Assert.False(s.HomePlayerDash.move);
        Assert.True(s.DemoDash.GetComponent<Animator>().TriggerSet("Destroy"));
        Assert.False(s.DemoDash.move);

        // The end of the destroy animation calls Destroy: a new dash takes its place on the line
        Dash old = s.DemoDash;
        old.Destroy();
        Host.Frame();
        // Unity's overloaded == reports a destroyed object as null, so one frame after Destroy the
        // old dash must be gone.
        Assert.True(old == null);
        Dash fresh = line.GetComponentInChildren<Dash>();
        Assert.NotNull(fresh);
        // The replacement must start with these exact values: local x 0.5, time 3, speed 2 and end
        // position x 4.
        Assert.Equal(new Vector3(0.5f, 0, 0), fresh.transform.localPosition);
        Assert.Equal(3f, fresh.time);
        Assert.Equal(2f, fresh._speed);
        Assert.Equal(new Vector3(4f, 0, 0), fresh._endPosition);

        // And so does the home player
        Transform playerLine = s.HomePlayerDash.transform.parent;
        s.HomePlayerDash.Destroy();
        Host.Frame();
        // Exactly one HomePlayer under its line after the destroy shows the old one was replaced,
        // not duplicated.
        Assert.Single(playerLine.GetComponentsInChildren<HomePlayer>());
        NoErrors();
    }
}

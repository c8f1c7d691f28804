/*
 * Opens the Levels scene from Home and checks what each level button shows (done, next or locked),
 * which world page the panel starts on, and what playing a button does. Playing sets
 * WorldManager's world and zero-based level and logs a replay event when an already finished level
 * is played again.
 */
using GameAnalyticsSDK;
using SVGImporter;
using UnityEngine;
using Xunit;

/// <summary>The Levels scene.</summary>
public class LevelsTests : HomeTest
{
    /// <summary>
    /// Level numbers here start at 1 and index _levelBttns from 0. Shows reads image slot 0 as
    /// locked, 1 as done and 2 as next, as the asserts below use them.
    /// </summary>
    LevelButton Level(int n) => Levels._levelBttns[n - 1];
    bool Shows(int n, int image) => Level(n)._images[image].enabled;

    [Fact]
    public void OpensOnWorld1_Level3Replays_Level5Plays_Level9Locked_World1HidesPast15()
    {
        ToHome(4);
        s.Manager.OpenScene("Levels");
        Assert.Equal("Levels", LoadThroughTransition());
        Host.Frame(3);
        // With only world 1 open, the panel starts at x 0 and world 1's button is scaled to 2
        // while world 2's stays at 1.
        Assert.Equal(0f, Levels.panel.anchoredPosition.x);
        Assert.Equal(Vector3.one * 2, Levels.bttn[0].transform.localScale);
        Assert.Equal(Vector3.one, Levels.bttn[1].transform.localScale);
        Assert.True(Shows(3, 1) && !Shows(3, 0) && !Shows(3, 2));//Done
        Assert.True(Shows(5, 2) && !Shows(5, 0) && !Shows(5, 1));//Next
        Assert.True(Shows(9, 0) && !Shows(9, 1) && !Shows(9, 2));//Locked
        Assert.True(Shows(15, 0));
        // Button 16 lies past world 1's fifteen levels, so all three images and its text are
        // disabled.
        Assert.False(Shows(16, 0) || Shows(16, 1) || Shows(16, 2) || Level(16).GetComponentInChildren<UnityEngine.UI.Text>().enabled);

        Animator transition = Object.FindObjectOfType<HomeTransitionPanel>().GetComponent<Animator>();
        Level(9).PlayLevel();
        Assert.False(transition.TriggerSet("Appear"));
        Level(5).PlayLevel();
        Assert.True(transition.ConsumeTrigger("Appear"));
        Assert.Equal(4, WorldManager._levelToPlay);
        // Playing the next level is not a replay and logs no PlayAgain event. Replaying level 3
        // logs one with world and level written in two digits, and sets index 2.
        Assert.DoesNotContain("Design:PlayAgain:01:05", GameAnalytics.Events);

        Level(3).PlayLevel();
        Assert.Equal(2, WorldManager._levelToPlay);
        Assert.Equal(1, WorldManager._world);
        Assert.Contains("Design:PlayAgain:01:03", GameAnalytics.Events);
        Assert.Equal("Adventure", LoadThroughTransition());
        NoErrors();
    }

    [Fact]
    public void WithWorld2Unlocked_OpensOnWorld2WithAll25Levels_AndSwipesBackToWorld1()
    {
        // Setting world_2 to 1 before reaching Home opens world 2. The panel starts on its page at
        // -300 and all 25 buttons fill in: 1 done, 2 next, 25 locked.
        GameManager._worldData["world_2"] = 1;
        ToHome(15);
        s.Manager.OpenScene("Levels");
        Assert.Equal("Levels", LoadThroughTransition());
        Host.Frame(3);
        Assert.Equal(-300f, Levels.panel.anchoredPosition.x);
        Assert.Equal(Vector3.one * 2, Levels.bttn[1].transform.localScale);
        Assert.True(Shows(1, 1) && Shows(2, 2) && Shows(25, 0));

        Levels.StartDrag();
        // -20 is much nearer world 1's page at 0 than world 2's at -300, so the panel snaps back
        // to 0 and world 1's fifteen buttons return.
        Levels.panel.anchoredPosition = new Vector2(-20, 0);
        Host.Frame();
        Levels.EndDrag();
        Host.Frame(100);
        Assert.InRange(Levels.panel.anchoredPosition.x, -1f, 1f);
        Assert.True(Shows(15, 1));
        Assert.False(Shows(16, 0));
        Level(15).PlayLevel();
        Assert.Equal(1, WorldManager._world);
        // Level 15 of world 1 plays as world 1 with index 14.
        Assert.Equal(14, WorldManager._levelToPlay);
        NoErrors();
    }
}

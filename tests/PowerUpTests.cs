/*
 * Plays Adventure levels from Home with preset progress to check power-ups: the tutorial level
 * that teaches and grants the slow-down, spending the explosion, shield and slow-down in play, and
 * tapping locked ones. Setup runs inside StartAtHome's callback, before Home loads, so world data,
 * tutorial flags and counts are in place when the level reads them. Counts change in
 * GameManager._powerUpsQnt during play and reach saved user data only at the points the asserts
 * pin down.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The power-ups: the tutorial that grants each one, their use in play, counts spent and saved.</summary>
public class PowerUpTests : AdventureTest
{
    static Animator Anim(Component c) => c.GetComponent<Animator>();
    /// <summary>
    /// Found again on every access rather than cached, so it always reads the current scene's
    /// launcher.
    /// </summary>
    static PlayerManager Launcher => Object.FindObjectOfType<PlayerManager>();

    [Fact]
    public void TutorialOnItsLevelTeachesSlowDownAndGrantsIt()
    {
        // world_1 at 2 starts the level with the first power-up tutorial, so the transition fires
        // StartTutorial and never NoTutorial.
        StartAtHome(() => GameManager._worldData["world_1"] = 2);
        PlayWorldFromHome(1);
        Assert.True(Manager.Tutorial);
        Assert.True(Anim(Transition).ConsumeTrigger("StartTutorial"));
        Assert.False(Anim(Transition).TriggerSet("NoTutorial"));
        Transition.ChangeText();
        Assert.Equal("Ready to discover the first power-up?", Transition.GetComponentInChildren<Text>().text);
        Transition.StartTutorial();
        BeginWave();
        // During the tutorial the bar's Tutorial parameter is 1, and the ball cannot launch until
        // the power-up is used.
        Assert.Equal(1, Anim(Bar).GetInteger("Tutorial"));
        Assert.False(Launcher.canLaunch);

        // A hit during the tutorial costs no life: the tutorial starts again
        Bar.UsePowerUp(1);
        HitBall();
        Assert.Equal(3, Manager.Life);
        Assert.Equal("Try again! Click on the button", Bar._tutorialInfoPanel.text);
        // The wave is ended and begun again so the tutorial restarts from the retry.
        EndWave();
        BeginWave();

        // The slow-down slows every dash and lets the ball go
        Bar.UsePowerUp(1);
        Assert.All(CurrentWave.DashList, d => Assert.True(d._slowDown));
        Assert.True(Launcher.canLaunch);
        // Pausing takes the launch away, and continuing gives it back one frame later.
        Manager.GameAction("pause");
        Assert.False(Launcher.canLaunch);
        Manager.GameAction("continue");
        Host.Frame();
        Assert.True(Launcher.canLaunch);
        WinWave();
        // Winning the tutorial wave fires Reward and shows the first power-up's reward. Its count
        // stays 0 until the reward's animation calls UnlockPowerUp.
        Assert.True(Anim(Bar).ConsumeTrigger("Reward"));
        Assert.True(Object.FindObjectOfType<TutorialPowerupReward>()._powerUps[0].activeSelf);
        Assert.Equal(0, GameManager._powerUpsQnt[0]);
        EndWave();

        // The reward's animation unlocks it with 3 of it, saved; the level then begins
        Bar.UnlockPowerUp();
        Assert.Equal(1, GameManager._powerUpUnlocked);
        Assert.False(Manager.Tutorial);
        UserData saved = SavedUser();
        Assert.Equal(3, saved._powerUpsQnt[0]);
        Assert.True(saved._powerupTutorial[0]);
        Bar.InstantiateNewWave();
        BeginWave();
        Assert.True(Launcher.canLaunch);
        // The level proper begins at wave number 0 after the tutorial.
        Assert.Equal(0, Manager.WaveNumber);
    }

    [Fact]
    public void ExplosionShieldAndSlowDownInPlaySpendOneEachSavedWhenTheBarCloses()
    {
        // Two dashes per wave make the explosion's removal visible as DashList dropping from 2 to
        // 1.
        DashesPerWave = 2;
        StartAtHome(() =>
        {
            GameManager._worldData["world_1"] = 14;
            GameManager._powerupTutorial = new[] { true, true, true };
            // All tutorials are done and there are two of each power-up, so each can be spent once
            // and still leave one.
            GameManager._powerUpsQnt = new[] { 2, 2, 2 };
        });
        PlayWorldFromHome(1);
        StartLevel();
        Assert.Equal(2, CurrentWave.DashList.Count);

        // Opening the bar disables the launcher. Each use takes one from GameManager's counts, but
        // saved data keeps 2 each until the second OnClick closes the bar and saves 1 each.
        Bar.OnClick();
        Assert.False(Launcher.enabled);
        Bar.UsePowerUp(2);
        Assert.Single(CurrentWave.DashList);
        // Exactly one dash under the wave gets Destroy: the one the explosion removed from
        // DashList.
        Assert.Single(CurrentWave.GetComponentsInChildren<Dash>(), d => Anim(d).TriggerSet("Destroy"));
        Bar.UsePowerUp(3);
        Assert.True(Ball.ShiedIsActive);
        Bar.UsePowerUp(1);
        Assert.True(CurrentWave.DashList[0]._slowDown);
        Assert.Equal(new[] { 1, 1, 1 }, GameManager._powerUpsQnt);
        Assert.Equal(new[] { 2, 2, 2 }, SavedUser()._powerUpsQnt);
        Bar.OnClick();
        Assert.True(Launcher.enabled);
        Assert.Equal(new[] { 1, 1, 1 }, SavedUser()._powerUpsQnt);

        // The shield takes the hit: the dash is destroyed, the ball goes on, no life lost
        Click();
        Host.Frame(5);
        Shield shield = Object.FindObjectOfType<Shield>();
        Collider2D dash = CurrentWave.DashList[0].GetComponent<Collider2D>();
        // The dash collider goes to the shield's handler, then to the ball's. Once the shield is
        // torn down, the ball must stop within 500 frames with 3 lives kept and the wave counter
        // moved to 1.
        shield.SendMessage("OnTriggerEnter2D", dash);
        Ball.SendMessage("OnTriggerEnter2D", dash);
        Assert.True(Anim(dash).TriggerSet("Destroy"));
        Assert.True(Anim(shield).ConsumeTrigger("Destroy"));
        shield.DeactivateShield();
        shield.Destroy();
        Assert.True(Host.FramesUntil(() => !Ball.CanMove, 500));
        Assert.Equal(3, Manager.Life);
        Assert.Equal(1, Manager.WaveNumber);

        // Without it the next hit costs a life
        EndWave();
        BeginWave();
        HitBall();
        Assert.Equal(2, Manager.Life);
    }

    [Fact]
    public void LockedPowerUpOpensItsHintAndSpendsNothing()
    {
        StartAtHome(() =>
        {
            // world_1 at 5 with only the first tutorial done leaves one power-up unlocked, and the
            // first locker is shown.
            GameManager._worldData["world_1"] = 5;
            GameManager._powerupTutorial = new[] { true, false, false };
            GameManager._powerUpsQnt = new[] { 3, 0, 0 };
        });
        PlayWorldFromHome(1);
        StartLevel();
        Assert.Equal(1, GameManager._powerUpUnlocked);
        Assert.True(Bar._powerUpLocker[0].activeSelf);

        Bar.OnClick();
        // Tapping the locked second slot shows its hint after 15 frames instead of exploding. No
        // dash gets Destroy and the counts stay 3, 0, 0.
        Bar.UsePowerUp(2);
        Host.Frame(15);
        Assert.True(Bar._infoLockedPUs[0].activeSelf);
        Assert.DoesNotContain(CurrentWave.DashList, d => Anim(d).TriggerSet("Destroy"));
        Assert.Equal(new[] { 3, 0, 0 }, GameManager._powerUpsQnt);

        // A second tap closes it
        Bar.UsePowerUp(2);
        Host.Frame(15);
        Assert.False(Bar._infoLockedPUs[0].activeSelf);
        // The third slot is locked too: no shield starts and nothing is spent.
        Bar.UsePowerUp(3);
        Assert.False(Ball.ShiedIsActive);
        Assert.Equal(new[] { 3, 0, 0 }, GameManager._powerUpsQnt);
    }
}

/*
 * Drives the adventure mode end to end through the AdventureTest helpers. A level is played wave
 * by wave, and each step is checked against the manager's lives and wave number, the panels'
 * animator triggers, the gold and the saved user file. The first test carries its gold from step
 * to step, so each money assertion depends on what the steps before it gave or took. The other two
 * tests start a level by other routes: a replay set up the way the Levels scene does it, and a
 * resume from a saved game state. Both check what gets saved.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The adventure: a world's next level played from Home, waves, lives, game over, level won.</summary>
public class AdventureTests : AdventureTest
{
    /// <summary>
    /// Consumes the trigger, so a second check of the same name on the same animator reads false
    /// until the trigger fires again.
    /// </summary>
    static bool Trigger(Component c, string name) => c.GetComponent<Animator>().ConsumeTrigger(name);
    /// <summary>
    /// The progress bar's wave dots, indexed by wave; dot 0 lights when the first wave is won.
    /// </summary>
    static Animator Dot(int i) => UnityEngine.Object.FindObjectOfType<Progress>()._waveDots[i];

    [Fact]
    public void NextLevelFromHome_WavesLivesGameOverBoughtLifePauseAndLevelWon()
    {
        // Four levels done in world 1 make the zero-based level to play 4, which the label shows
        // as "5". The 150 gold covers the 100-gold life bought below.
        StartAtHome(() => { GameManager._worldData["world_1"] = 4; GameManager.userMoney = 150; });
        PlayWorldFromHome(1);
        Assert.Equal("Adventure", Scene);
        Assert.Equal(4, WorldManager._levelToPlay);
        Assert.Equal("5", Manager._txtLvlNumber.text);

        // First wave won: its dot lights, a gold, the next wave comes
        StartLevel();
        WinWave();
        Assert.True(Dot(0).ConsumeTrigger("Active"));
        Assert.Equal(1, Manager.WaveNumber);
        // The 150 from the start plus one gold for the won wave.
        Assert.Equal(151, GameManager.userMoney);
        EndWave();
        Assert.NotNull(CurrentWave);

        // Three hits: three lives, then the lost panel and no new wave
        for (int life = 2; life >= 0; life--)
        {
            BeginWave();
            HitBall();
            // Each hit takes one of the three lives, so life runs 2, 1, 0 and the label shows the
            // same number each time.
            Assert.Equal(life, Manager.Life);
            Assert.Equal(life.ToString(), Manager._lifeQuantity.text);
            EndWave();
        }
        Assert.True(Trigger(OverPanel, "Lost"));
        // At zero lives the lost panel shows, and the wave that ends brings in no lines of a next
        // one.
        Assert.Empty(CurrentWave.LineList);

        // A life bought for 100 gold plays the wave again with one life
        OverPanel.RechargeLife();
        Assert.True(Trigger(OverPanel, "Disappear"));
        OverPanel.PayForLife();
        OverPanel.LoadNewWave();
        // 151 less the 100 paid for the life. The wave number stays 1, so the same last wave is
        // played again.
        Assert.Equal(51, GameManager.userMoney);
        Assert.Equal(1, Manager.Life);
        Assert.Equal(1, Manager.WaveNumber);

        // Pause (back key) stops launching, continue allows it again
        BeginWave();
        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Trigger(UnityEngine.Object.FindObjectOfType<PauseElements>(), "Appear"));
        Click();
        // A click while paused does not set the ball moving.
        Assert.False(Ball.CanMove);
        Manager.GameAction("continue");
        Host.Frame();

        // The last wave won: the win panel, its prize, the progress saved
        WinWave();
        Assert.True(Manager.LevelWon);
        Assert.True(Trigger(OverPanel, "Win"));
        OverPanel.IncreaseMoneyFromLevel();
        // 51 plus one gold for the won wave is 52, and the level's prize of 25 brings it to 77,
        // which the save holds too.
        Assert.Equal(52 + 25, GameManager.userMoney);
        // Level index 4 is won, so five levels of world 1 now count as done.
        Assert.Equal(5, SavedUser()._worldData["world_1"]);
        Assert.Equal(77, SavedUser()._userMoney);
        EndWave();
        Assert.Empty(CurrentWave.LineList);

        // Next: the following level, with full lives
        Transition.Appear("next");
        Transition.LoadScene();
        Host.Frame();
        // The next level is index 5, and lives are back to three whatever they were before.
        Assert.Equal(5, WorldManager._levelToPlay);
        Assert.Equal(3, Manager.Life);
        StartLevel();
        Assert.True(UnityEngine.Object.FindObjectOfType<PlayerManager>().canLaunch);
    }

    [Fact]
    public void ReplayOfAFinishedLevelSavesNoProgressAndShowsTheReplayWin()
    {
        StartAtHome(() => GameManager._worldData["world_1"] = 4);
        // Level 1 is below the four already done, so playing it is a replay.
        WorldManager._world = 1;
        WorldManager._levelToPlay = 1;//As the Levels scene's button sets it
        UnityEngine.Object.FindObjectOfType<GameManager>().LoadScene("Adventure");
        Host.Frame();
        StartLevel();
        WinWave();
        EndWave();
        BeginWave();
        WinWave();
        Assert.True(Trigger(OverPanel, "WinReplay"));
        Assert.False(Trigger(OverPanel, "Win"));
        // Memory and save both keep 4, because a replayed level never advances the world.
        Assert.Equal(4, GameManager._worldData["world_1"]);
        Assert.Equal(4, SavedUser()._worldData["world_1"]);
    }

    [Fact]
    public void GameLeftMidLevelResumesWithItsLivesAndWave()
    {
        StartAtHome(() => GameManager._worldData["world_1"] = 6);
        // A game saved three minutes ago on level 6, wave 1, with two lives. The relaunch and
        // splash below read it as they would on a restart.
        var state = new GameStateData { _activeScene = "Adventure", _life = 2, _waveNumber = 1, _levelNumber = 6, _worldNumber = 1, _timeStamp = DateTime.Now.AddMinutes(-3) };
        using (var file = File.Create(Path.Combine(DataPath, "gameState.dat"))) new BinaryFormatter().Serialize(file, state);
        Relaunch();
        Host.SceneBuilder = Build;
        Host.Launch("Splash Screen");
        Host.Frame();
        Assert.Equal("Adventure", RunSplashUntilNextScene());
        Host.Frame();

        Assert.Equal(6, WorldManager._levelToPlay);
        Assert.Equal(2, Manager.Life);
        Assert.Equal(1, Manager.WaveNumber);
        // The resume flag is cleared once the saved game is restored.
        Assert.False(GameManager._resumeGame);
        // Wave number 1 means the first wave was already won, so its dot lights on resume.
        Assert.True(Dot(0).ConsumeTrigger("Active"));
        StartLevel();
        WinWave();
        Assert.True(Trigger(OverPanel, "Win"));
        // Winning the remaining wave completes level index 6, so seven levels are done.
        Assert.Equal(7, GameManager._worldData["world_1"]);
    }
}

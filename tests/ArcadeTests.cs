/*
 * Drives the arcade scene built by ArcadeScene, one frame at a time through the host. Winning a
 * wave adds score and gold. Each level's last wave opens a reward popup whose rolls go straight
 * into lives and power-up counts. A lost wave costs a life, until the lost panel ends the game.
 * Progress is read from the labels and from the saved user file. A resumed game is set up by
 * writing the game state file before a fresh splash launch. The field s holds the scene of the
 * current test; in the resume test it is filled when the splash loads the arcade. Each test ends
 * with NoErrors, so no step may log an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The arcade's levels of waves, score and record, reward popup, lives, character unlock, pause.</summary>
public class ArcadeTests : LoggedGameTest
{
    ArcadeScene s;

    [Fact]
    public void WavesScoreAndPay_LevelEndRewardsThenNextLevel_LivesRunOutToLostPanel()
    {
        GameManager._powerUpUnlocked = 3;
        s = ArcadeScene.Launch();
        // A fixed seed makes the popup's reward rolls repeat from run to run.
        UnityEngine.Random.InitState(11);
        Host.Frame();
        Assert.Equal("0", s.Money.moneyText.text);

        s.WinWave();
        Assert.Equal("1", s.Manager._scoreText.text);
        Assert.Equal(1, GameManager.userMoney);
        // The money label counts up over several frames, and 40 frames let it reach the new value.
        s.Settle(40);
        Assert.Equal("1", s.Money.moneyText.text);
        UserData saved = Saved();
        Assert.Equal(1, saved._arcadeScore);
        Assert.Equal(1, saved._userMoney);
        // The wave object's name carries its level and wave; here level 0, wave 1, the level's
        // last.
        Assert.StartsWith("Wave L0W1", UnityEngine.Object.FindObjectOfType<Wave>().name);

        // The level's last wave: its reward popup rolls each slot's reward and gives it
        int lives = s.Manager.Life;
        // A copy of the power-up counts, so the expected totals can be built beside the live
        // array.
        int[] counts = (int[])s.Manager._puQnt.Clone();
        Animator popup = s.RewardPopup.GetComponent<Animator>();
        s.WinWave();
        // The popup opens some frames after the win, so Until waits up to 200 frames for its
        // trigger.
        Assert.True(s.Until(() => popup.TriggerSet("Open"), 200));
        Assert.Equal(2, GameManager.userMoney);
        Assert.Equal(2, Saved()._arcadeScore);
        foreach (ArcadeRewards slot in s.RewardPopup._rewards)
        {
            // The single active badge tells the kind of reward: badge 0 is a life, badge k is
            // power-up k - 1. For example, a slot with badge 2 showing "+3" adds 3 to _puQnt[1].
            int badge = Array.FindIndex(slot._badges, b => b.activeSelf);
            int amount = int.Parse(slot._quantityText.text.TrimStart('+'));
            Assert.InRange(amount, 1, 3);
            if (badge == 0) lives += amount; else counts[badge - 1] += amount;
        }
        Assert.Equal(lives, s.Manager.Life);
        Assert.Equal(lives.ToString(), s.Manager._lifeQuantity.text);
        Assert.Equal(counts, s.Manager._puQnt);
        // The player cannot launch while the popup is up.
        Assert.False(s.Players.canLaunch);

        s.RewardPopup.LoadNewLevel();//The popup's closing animation event
        Assert.Equal(1, s.Manager.LevelNumber);
        Assert.True(s.Hint.GetComponent<Animator>().TriggerSet("ArcadeSecond"));
        Assert.Contains(">12<", s.Manager._secondHintText.text);
        s.Settle(2);
        // The new level starts again at wave 0.
        Assert.StartsWith("Wave L1W0", UnityEngine.Object.FindObjectOfType<Wave>().name);

        // Every hit costs a life; at none the lost panel shows, without buying a life back
        Animator panel = s.GameOver.GetComponent<Animator>();
        // Each lost wave costs one life, and the loop stops at zero.
        while (s.Manager.Life > 0)
        {
            Assert.False(panel.TriggerSet("LostNoLife"));
            s.LoseWave();
            s.Settle();
        }
        Assert.Equal("0", s.Manager._lifeQuantity.text);
        Assert.True(panel.TriggerSet("LostNoLife"));
        Assert.False(panel.TriggerSet("Lost"));
        // With no lives left, the panel offers no life to buy back.
        Assert.False(s.GameOver._rechargeLife.activeSelf);
        // The gold stays at 2, one for each of the two waves won.
        Assert.Equal("2", s.GameOver._money.moneyText.text);
        // Even after 100 frames the player cannot launch again.
        Assert.False(s.Until(() => s.Players.canLaunch, 100));
        Assert.Equal(2, s.Manager.Score);
        NoErrors();
    }

    [Fact]
    public void ResumedGameAtScore34_UnlocksFirstArcadeCharacterAt35_ThenLastLevelEndsTheArcade()
    {
        // A finished tutorial, then an arcade game left five minutes ago at score 34, on the last wave of the first level
        Action<string> scenes = scene => { if (scene == "Splash Screen") SplashScene(); else if (scene == "Arcade") s = ArcadeScene.Build(); };
        Host.SceneBuilder = scenes;
        Host.Launch("Splash Screen");
        // The finished tutorial is written to the save, so it holds across the relaunch below.
        GameManager._tutorialComplete = true;
        UnityEngine.Object.FindObjectOfType<GameManager>().SaveUserDataOnMemory();
        Relaunch();
        // Score 34 on level 0, wave 1, the level's last wave, so one more win reaches 35. _pwQnt
        // holds one of the first power-up.
        var state = new GameStateData { _activeScene = "Arcade", _life = 2, _levelNumber = 0, _waveNumber = 1, _score = 34, _pwQnt = new int[] { 1, 0, 0 }, _timeStamp = DateTime.Now.AddMinutes(-5) };
        using (var file = File.Create(Path.Combine(DataPath, "gameState.dat"))) new BinaryFormatter().Serialize(file, state);
        Host.SceneBuilder = scenes;
        Host.Launch("Splash Screen");
        Host.Frame();
        Assert.Equal("Arcade", RunSplashUntilNextScene());
        s.Settle(2);
        Assert.Equal("34", s.Manager._scoreText.text);
        Assert.Equal("2", s.Manager._lifeQuantity.text);
        Assert.True(s.PowerUp._button.activeSelf);//Past the first level the power-up bar is back
        Assert.StartsWith("Wave L0W1", UnityEngine.Object.FindObjectOfType<Wave>().name);

        Animator charPopup = s.CharPopup.GetComponent<Animator>();
        s.WinWave();
        // At 35 the character popup opens first, and the reward popup waits behind it.
        Assert.True(s.Until(() => charPopup.TriggerSet("Open"), 200));
        Assert.False(s.RewardPopup.GetComponent<Animator>().TriggerSet("Open"));
        Assert.Equal((int)CharacterName.Yellow, s.CharPopup._charIndex);
        Assert.Contains("Yellow", s.CharPopup._text.text);
        // 34 plus the won wave.
        Assert.Equal(35, Saved()._arcadeScore);

        // The score reached the game's server
        List<StatisticValue> stats = null;
        // The request's callback fills stats, which the next line reads at once.
        PlayFabClientAPI.GetPlayerStatistics(new GetPlayerStatisticsRequest(), r => stats = r.Statistics, e => { });
        Assert.Equal(35, stats.Find(v => v.StatisticName == "arcade_score").Value);

        // Selecting it recolours the arcade and is saved; closing goes on to the reward popup
        s.CharPopup.SelectCharacter();
        // The unlocked character is saved as index 5, and the score text takes that character's
        // colour at once.
        Assert.Equal(5, Saved()._selectedCharacterIndex);
        Assert.Equal(s.Gm._characterManager._characters[5]._color, s.Manager._scoreText.color);
        s.CharPopup.ClosePanel();
        // Closing the character popup hands on to the reward popup that was held back at the
        // level's end.
        Assert.True(s.RewardPopup.GetComponent<Animator>().ConsumeTrigger("Open"));

        // The last level's two waves end the arcade on the win panel, with no more popup
        s.RewardPopup.LoadNewLevel();
        s.WinWave();
        // The last level has two waves, and winning both ends the arcade.
        s.WinWave();
        s.Settle(20);
        Assert.True(s.GameOver.GetComponent<Animator>().TriggerSet("WinArcade"));
        Assert.True(s.Manager.IsArcadeFinished);
        Assert.False(s.RewardPopup.GetComponent<Animator>().TriggerSet("Open"));
        // 35 plus two more won waves is 37.
        Assert.Equal(37, GameManager._arcadeScore);
        Assert.Contains(s.Manager.GetComponent<AudioSource>().playedClips, c => c.name == "_gameWin");
        NoErrors();
    }

    [Fact]
    public void PauseStopsLaunchingUntilContinue()
    {
        s = ArcadeScene.Launch();
        Assert.True(s.Until(() => s.Players.canLaunch));
        s.Manager.GameAction("pause");
        Assert.True(s.Pause.GetComponent<Animator>().ConsumeTrigger("Appear"));
        // A tap on the screen while the game is paused.
        Input.Click(new Vector3(540, 960, 0));
        s.Settle(30);
        Assert.False(s.Player.CanMove);
        // The player stays at x 0.5, where it started.
        Assert.Equal(0.5f, s.Player.transform.localPosition.x, 3);

        s.Manager.GameAction("continue");
        Assert.True(s.Pause.GetComponent<Animator>().TriggerSet("Disappear"));
        s.WinWave();
        // After continue, play goes on normally: a won wave scores 1.
        Assert.Equal(1, s.Manager.Score);

        // While the ball is out the game cannot be paused
        s.LaunchBall();
        // Pausing is refused while the ball is out, so the player keeps moving and no pause panel
        // appears.
        s.Manager.GameAction("pause");
        Assert.True(s.Player.CanMove);
        Assert.False(s.Pause.GetComponent<Animator>().TriggerSet("Appear"));
        NoErrors();
    }

    [Fact]
    public void SoundsPlayOnTheirOwnSourcesOnlyWhileSoundIsOn()
    {
        s = ArcadeScene.Launch(1, 3);
        s.WinWave();
        // Each sound plays on the AudioSource of its own object: the launcher, the player and the
        // manager.
        Assert.Equal(new[] { "_launchPlayer" }, s.Players.GetComponent<AudioSource>().playedClips.ConvertAll(c => c.name));
        Assert.Equal(new[] { "_launchPlayer", "_enemyDestroy" }, s.Player.GetComponent<AudioSource>().playedClips.ConvertAll(c => c.name));
        Assert.Equal(new[] { "_waveWin" }, s.Manager.GetComponent<AudioSource>().playedClips.ConvertAll(c => c.name));

        // With sound off, a second won wave adds no clip to any source, so the counts stay at 1, 2
        // and 1.
        AudioManager._soundOn = false;//Turned off in the options
        s.Settle();
        s.WinWave();
        Assert.Single(s.Players.GetComponent<AudioSource>().playedClips);
        Assert.Equal(2, s.Player.GetComponent<AudioSource>().playedClips.Count);
        Assert.Single(s.Manager.GetComponent<AudioSource>().playedClips);
        NoErrors();
    }
}

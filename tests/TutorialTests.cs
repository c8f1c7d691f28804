using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The tutorial, its steps, its two levels, its lives and its completion.</summary>
public class TutorialTests : GameTest
{
    TutorialScene _t;

    /// <summary>
    /// Launches the "Tutorial" scene (a first level of one wave, a second of two) and plays it as the player
    /// and its animations do up to the second level's first wave: step 1's animation makes the first wave
    /// and shows its hint, the panel launches the ball, the wave is won, then steps 3 and 4.
    /// </summary>
    void PlayToSecondLevel()
    {
        var levels = new[] { TutorialScene.Level(TutorialScene.WavePrefab("Wave 1-1")), TutorialScene.Level(TutorialScene.WavePrefab("Wave 2-1"), TutorialScene.WavePrefab("Wave 2-2")) };
        Host.SceneBuilder = scene => { if (scene == "Tutorial") _t = TutorialScene.Build(levels); };
        Host.Launch("Tutorial");
        Host.Frame();
        Assert.Equal(0, GameManager.userMoney);
        Assert.Equal("0", _t.Money.moneyText.text);

        _t.Panel.SendMessage("StartGame");
        _t.Panel.SendMessage("SendStartTutInt");
        Assert.True(_t.HintAnim.ConsumeTrigger("StartTutorial"));
        Assert.True(_t.Run(() => Object.FindObjectOfType<Wave>().StartGame));

        _t.Panel.SendMessage("TransitionAction");
        Assert.Equal(2, _t.PanelAnim.GetInteger("State"));
        Assert.True(_t.Ball.CanMove);
        Assert.True(_t.HintAnim.ConsumeTrigger("CloseHint"));
        Assert.False(_t.Cover.activeSelf);

        //The ball comes back: the first level is won, which is step 2's end, and pays nothing
        Assert.True(_t.Run(() => _t.PanelAnim.GetInteger("State") == 3));
        Assert.True(_t.Dots[0].ConsumeTrigger("Active"));
        Assert.Equal(0, GameManager.userMoney);

        _t.Panel.SendMessage("TransitionAction");
        Assert.Equal(4, _t.PanelAnim.GetInteger("State"));
        Assert.False(_t.TutorialLives.activeSelf);

        _t.Panel.SendMessage("TransitionAction");
        Assert.Equal(5, _t.PanelAnim.GetInteger("State"));
        Assert.True(_t.HintAnim.ConsumeTrigger("RedFirst"));
        Assert.True(_t.ProgressBar.activeSelf && _t.LivesBar.activeSelf);
        Assert.False(_t.TutorialBar.activeSelf);
        Assert.True(WaveReady("Wave 2-1"));
    }

    /// <summary>Frames until the named wave is the one played and the ball can be launched.</summary>
    bool WaveReady(string wave)
    {
        return _t.Run(() => Object.FindObjectOfType<PlayerManager>().canLaunch)
            && Object.FindObjectOfType<Wave>().name == wave + "(Clone)";
    }

    /// <summary>The player taps; the ball goes out and comes back, or runs into the dash.</summary>
    void Launch(bool crash = false)
    {
        Input.Click(new Vector3(540, 960, 0));
        Assert.True(_t.Run(() => _t.Ball.CanMove));
        Assert.True(_t.Run(() => !_t.Ball.CanMove, () => crash));
    }

    [Fact]
    public void TutorialStepsAndWavesEndInCompletionPaying250_ThenTheNextLaunchGoesHome()
    {
        PlayToSecondLevel();

        Launch();
        Assert.Equal(1, GameManager.userMoney);
        Assert.True(_t.Dots[0].ConsumeTrigger("Active"));
        Assert.True(WaveReady("Wave 2-2"));
        Launch();

        Assert.Equal(6, _t.PanelAnim.GetInteger("State"));
        Assert.True(GameManager._tutorialComplete);
        Assert.Equal(2, GameManager.userMoney);
        Assert.True(_t.Dots[1].ConsumeTrigger("Active"));
        Host.Frame(5);
        Assert.False(Object.FindObjectOfType<PlayerManager>().canLaunch);

        //Step 6's animation pays the tutorial's prize; its button goes Home
        _t.Panel.SendMessage("IncreaseMoneyFromLevel");
        Assert.Equal(252, GameManager.userMoney);
        Host.Frame(40);
        Assert.Equal("252", _t.Money.moneyText.text);
        _t.Panel.SendMessage("LoadHome");
        Host.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);

        Relaunch();
        Host.SceneBuilder = scene => { if (scene == "Splash Screen") SplashScene(); };
        Host.Launch("Splash Screen");
        Host.Frame();
        Assert.True(GameManager._tutorialComplete);
        Assert.Equal(252, GameManager.userMoney);
        Object.FindObjectOfType<GameManager>().PlayGame();
        Assert.Equal("Home", RunSplashUntilNextScene());
    }

    [Fact]
    public void LostWavesFadeALifeAndReplay_ThreeReloadTheTutorialAtZeroGoldWithTryAgain()
    {
        PlayToSecondLevel();
        Launch();
        Assert.Equal(1, GameManager.userMoney);
        Assert.True(WaveReady("Wave 2-2"));

        for (int lost = 1; lost <= 2; lost++)
        {
            Launch(crash: true);
            Assert.Equal(3 - lost, _t.Manager.Life);
            Assert.Equal(0.4f, _t.Lives[lost - 1].color.a, 3);
            Assert.Equal(1f, _t.Lives[lost].color.a, 3);
            Assert.True(WaveReady("Wave 2-2"));
        }
        Assert.False(_t.HintAnim.TriggerSet("TryAgain"));

        Launch(crash: true);
        Assert.True(_t.Run(() => _t.HintAnim.TriggerSet("TryAgain")));
        Assert.Equal(3, _t.Manager.Life);
        Assert.All(_t.Lives, life => Assert.Equal(1f, life.color.a, 3));
        Assert.Equal(0, GameManager.userMoney);
        Assert.Equal("0", _t.Money.moneyText.text);
        Assert.True(_t.Dots[0].ConsumeTrigger("Idle"));
        Assert.Equal(0, _t.Manager.WaveNumber);
        Assert.True(WaveReady("Wave 2-1"));

        Launch();
        Assert.Equal(1, GameManager.userMoney);
        Assert.Equal(5, _t.PanelAnim.GetInteger("State"));
    }
}

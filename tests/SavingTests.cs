using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>User data persists between launches; leaving a game mid-play saves its state.</summary>
public class SavingTests : GameTest
{
    /// <summary>A launch of the "Splash Screen" as the app starts it (GameManager's Awake reads the saves).</summary>
    static GameManager LaunchSplash()
    {
        Host.SceneBuilder = scene => { if (scene == "Splash Screen") SplashScene(); };
        Host.Launch("Splash Screen");
        return Object.FindObjectOfType<GameManager>();
    }

    [Fact]
    public void UserDataSavedByGameManagerIsReadBackByTheNextLaunch()
    {
        GameManager gm = LaunchSplash();
        // A session's play: power-ups bought, two levels of world 1 done, sound off, an unlocked character picked, gold won
        GameManager._powerUpsQnt[1] = 4;
        GameManager._worldData["world_1"] = 2;
        AudioManager._soundOn = false;
        gm.PlyActionCharSelectUnloked(5);
        gm.IncreaseUserMoney(120);

        Relaunch();
        Assert.Equal(0, GameManager.userMoney);
        LaunchSplash();

        Assert.Equal(120, GameManager.userMoney);
        Assert.Equal(new[] { 0, 4, 0 }, GameManager._powerUpsQnt);
        Assert.Equal(2, GameManager._worldData["world_1"]);
        Assert.Equal(-1, GameManager._worldData["world_2"]);
        Assert.False(AudioManager._soundOn);
        Assert.Equal(5, GameManager._selectedCharacterIndex);
    }

    /// <summary>What ArcadeManager's Awake needs of the "Arcade" scene (GameManager comes from the scene before).</summary>
    static void ArcadeScene()
    {
        var transition = Obj("Transition Panel", null, typeof(Animator)).AddComponent<TransitionPanel>();
        var am = Add<ArcadeManager>("ArcadeManager");
        am._transitionalPanel = transition;
        am._lifeQuantity = TextObj("Lives");
    }

    [Fact]
    public void ArcadeLosingFocusWritesTheGameStateAndRegainingItReadsItBack()
    {
        Host.SceneBuilder = scene => { if (scene == "Home") GameManagerObject(); else if (scene == "Arcade") ArcadeScene(); };
        Host.Launch("Home");
        // A player past the tutorial resumes an arcade game at level 2, wave 1, score 9, with power-ups
        GameManager._tutorialComplete = true;
        GameManager._resumeGame = true;
        GameManager._gameStateData = new GameStateData { _activeScene = "Arcade", _life = 2, _waveNumber = 1, _levelNumber = 2, _score = 9, _pwQnt = new[] { 1, 0, 3 } };
        Object.FindObjectOfType<GameManager>().LoadScene("Arcade");
        Host.Frame();
        ArcadeManager am = Object.FindObjectOfType<ArcadeManager>();
        Assert.Equal(9, am.Score);
        am.AddLives(2);
        am._puQnt[1] += 2;

        Host.Focus(false);
        Assert.Equal(0f, Time.timeScale);
        GameStateData saved;
        using (var file = File.OpenRead(Path.Combine(DataPath, "gameState.dat"))) saved = (GameStateData)new BinaryFormatter().Deserialize(file);
        Assert.Equal(("Arcade", 4, 1, 2, 9), (saved._activeScene, saved._life, saved._waveNumber, saved._levelNumber, saved._score));
        Assert.Equal(new[] { 1, 2, 3 }, saved._pwQnt);

        // Back in focus, the game reads the state it wrote
        GameManager._gameStateData = new GameStateData();
        Host.Focus(true);
        Assert.Equal(1f, Time.timeScale);
        GameStateData state = GameManager._gameStateData;
        Assert.Equal(("Arcade", 4, 1, 2, 9), (state._activeScene, state._life, state._waveNumber, state._levelNumber, state._score));
        Assert.Equal(new[] { 1, 2, 3 }, state._pwQnt);
        Assert.Equal(saved._timeStamp, state._timeStamp);
    }
}

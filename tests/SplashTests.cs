/*
 * Launches the Splash Screen scene and checks where the game goes next. The first launch writes
 * both save files and heads to the tutorial, a finished tutorial leads Home, and a saved game
 * state either resumes straight into its scene or is ignored. SaveGameState writes gameState.dat
 * with BinaryFormatter into DataPath before the launch, stamped minutesAgo in the past. The last
 * fact points WebRequest's default proxy at a local listener that never answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The splash screen's start of the game.</summary>
public class SplashTests : GameTest
{
    void LaunchSplash()
    {
        Host.SceneBuilder = scene => { if (scene == "Splash Screen") SplashScene(); };
        Host.Launch("Splash Screen");
        Host.Frame();
    }

    void SaveGameState(string scene, int life, double minutesAgo)
    {
        // Wave 1, level 2 of world 1 and no power-ups; only the scene, lives and age vary between
        // the facts.
        var state = new GameStateData { _activeScene = scene, _life = life, _waveNumber = 1, _levelNumber = 2, _worldNumber = 1, _pwQnt = new int[3], _timeStamp = DateTime.Now.AddMinutes(-minutesAgo) };
        using (var file = File.Create(Path.Combine(DataPath, "gameState.dat"))) new BinaryFormatter().Serialize(file, state);
    }

    void CompleteTutorialAndRelaunch()
    {
        // Runs the splash once so the save files exist, marks the tutorial complete and saves it,
        // then relaunches, so the next launch reads a finished tutorial.
        LaunchSplash();
        GameManager._tutorialComplete = true;
        UnityEngine.Object.FindObjectOfType<GameManager>().SaveUserDataOnMemory();
        Relaunch();
    }

    [Fact]
    public void FirstLaunchWritesSavesAndGoesToTutorial_ThenHomeOnceTutorialIsDone()
    {
        LaunchSplash();
        Assert.True(File.Exists(Path.Combine(DataPath, "playerInfo.dat")));
        Assert.True(File.Exists(Path.Combine(DataPath, "gameState.dat")));
        UnityEngine.Object.FindObjectOfType<GameManager>().PlayGame();
        Assert.Equal("Tutorial", RunSplashUntilNextScene());

        GameManager._tutorialComplete = true;
        UnityEngine.Object.FindObjectOfType<GameManager>().SaveUserDataOnMemory();
        Relaunch();
        LaunchSplash();
        Assert.True(GameManager._tutorialComplete);
        UnityEngine.Object.FindObjectOfType<GameManager>().PlayGame();
        Assert.Equal("Home", RunSplashUntilNextScene());
    }

    [Fact]
    public void ArcadeGameSavedMinutesAgoResumesIntoArcadeWithoutPlay()
    {
        CompleteTutorialAndRelaunch();
        // An arcade game with 2 lives saved 5 minutes ago resumes. No Play button is built, and
        // the saved _levelNumber 2 becomes WorldManager's level.
        SaveGameState("Arcade", 2, 5);
        LaunchSplash();
        Assert.Null(GameObject.Find("Play Bttn"));
        Assert.Equal("Arcade", RunSplashUntilNextScene());
        Assert.True(GameManager._resumeGame);
        Assert.Equal(2, GameManager._gameStateData._life);
        Assert.Equal(2, WorldManager._levelToPlay);
    }

    [Fact]
    public void StaleOrLostGameIsNotResumed()
    {
        CompleteTutorialAndRelaunch();
        // Saved 45 minutes ago, the state is not resumed: after 60 frames the splash is still
        // shown with its Play button.
        SaveGameState("Arcade", 2, 45);
        LaunchSplash();
        Host.Frame(60);
        Assert.Equal("Splash Screen", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Play Bttn"));

        Relaunch();
        // A state 1 minute old with 0 lives is not resumed either.
        SaveGameState("Adventure", 0, 1);
        LaunchSplash();
        Host.Frame(60);
        Assert.False(GameManager._resumeGame);
        Assert.NotNull(GameObject.Find("Play Bttn"));
    }

    [Fact]
    public void OnAStalledNetworkTheSplashRunsOnAndPlayGoesOffline()
    {
        // The connectivity check's proxy is on this machine: it takes the connection and never answers
        var stalled = new TcpListener(IPAddress.Loopback, 0);
        stalled.Start();
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint to
        // build the proxy address.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)stalled.LocalEndpoint).Port + "/");
        try
        {
            var clock = Stopwatch.StartNew();
            LaunchSplash();
            Host.Frame(10);
            // Ten frames must finish within ten seconds of wall time, so the splash is not blocked
            // waiting on the stalled connection.
            Assert.InRange(clock.Elapsed.TotalSeconds, 0, 10);
            UnityEngine.Object.FindObjectOfType<GameManager>().PlayGame();
            Assert.Equal("Tutorial", RunSplashUntilNextScene());
            // Without a network answer no player ID is obtained, and Play still reaches the
            // tutorial.
            Assert.Null(GameManager._playFabPlayerID);
        }
        finally
        {
            // The previous proxy is restored and the listener stopped even when an assert fails,
            // so later facts run with the normal proxy.
            WebRequest.DefaultWebProxy = proxy;
            stalled.Stop();
        }
    }
}

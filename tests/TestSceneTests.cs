/*
 * Runs the developer Test scene with a hand-built DifficultyTester or WaveTester and follows it
 * across scene reloads. The constructor moves the working folder into a fresh temporary folder,
 * and Dispose moves it back and deletes it, so files the facts write stay in a folder of their
 * own. Attempt drives one run of the difficulty tester through _host.Run, recording when the wave
 * starts and when the ball launches. A crash callback decides each run's outcome from the wave
 * name and launch delay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The developer's "Test" scene, with the difficulty tester or the wave tester.</summary>
public class TestSceneTests : GameTest
{
    //DifficultyTester's result folder (its non-laptop paths), relative to the working folder
    const string ResultFolder = "C:/Users/testuser/AppData/LocalLow/JalmeDex Game Studio/Dashland";
    /// <summary>
    /// Read when the instance is created, before the constructor changes the working folder.
    /// </summary>
    readonly string _oldFolder = Directory.GetCurrentDirectory();
    readonly string _workFolder = Path.Combine(Path.GetTempPath(), "test-scene-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Used only for its Run loop, which advances frames until a condition holds.
    /// </summary>
    TutorialScene _host = new TutorialScene();

    public TestSceneTests()
    {
        Directory.CreateDirectory(_workFolder);
        Directory.SetCurrentDirectory(_workFolder);
    }

    public override void Dispose()
    {
        Directory.SetCurrentDirectory(_oldFolder);
        // A failed deletion is ignored so the base cleanup still runs.
        try { Directory.Delete(_workFolder, true); } catch (IOException) { }
        base.Dispose();
    }

    /// <summary>
    /// One attempt of the difficulty tester's scene: frames until the wave starts, the tester launches the
    /// ball, and the ball comes back or runs into the dash (when `crash` says so for that launch delay),
    /// until the scene is loaded again. Gives the wave played, the launch delay and whether it was won.
    /// </summary>
    (string wave, float delay, bool won) Attempt(Func<string, float, bool> crash)
    {
        // The tester found now belongs to this attempt. Once FindObjectOfType returns a different
        // one, the scene has reloaded and the loop stops.
        DifficultyTester tester = UnityEngine.Object.FindObjectOfType<DifficultyTester>();
        Wave wave = null;
        string name = null;
        float started = -1, launched = -1;
        bool crashed = false;
        Assert.True(_host.Run(() =>
        {
            // The wave and its name are captured once and kept, because the name is still needed
            // after the reload destroys the wave.
            wave = wave ?? tester.GetComponentInChildren<Wave>();
            name = name ?? wave?.name;
            // Each time is taken on the first frame its condition holds; -1 means not seen yet.
            if (started < 0 && wave != null && wave.StartGame) started = Time.time;
            if (launched < 0 && UnityEngine.Object.FindObjectOfType<Player>().CanMove) launched = Time.time;
            return UnityEngine.Object.FindObjectOfType<DifficultyTester>() != tester;
        }, () => crashed = crash(name, launched - started)));
        Assert.True(started >= 0 && launched >= 0);
        // The "(Clone)" suffix of an instantiated object is stripped so results compare by prefab
        // name.
        return (name.Replace("(Clone)", ""), launched - started, !crashed);
    }

    [Fact]
    public void DifficultyTesterSweepsLaunchDelaysPerWaveAndAppendsWinPercentages()
    {
        Directory.CreateDirectory(ResultFolder);
        GameObject waveA = TutorialScene.WavePrefab("Wave A"), waveB = TutorialScene.WavePrefab("Wave B");
        Host.SceneBuilder = scene =>
        {
            if (scene != "Test") return;
            TutorialScene.BallObjects();
            Obj("Hint", null, typeof(Animator)).AddComponent<Hint>();
            var tester = Add<DifficultyTester>("Difficulty Tester");
            tester.waves = new[] { waveA, waveB };
            // With a step of 0.125, the eight attempts show wave A tried at 0, 0.125, 0.25 and
            // 0.375 and wave B at 0, 0.125 and 0.25, after which the tester starts again at wave
            // A.
            tester.step = 0.125f;
            tester.playerMaxStep = new[] { 0.5f, 0.375f };
            tester.player_2MaxStep = new[] { 0.5f, 0.375f };
            tester.player_3MaxStep = new[] { 0.5f, 0.375f };
        };
        Host.Launch("Test");

        //The dash is in the way of wave A's late launches and of wave B's first one
        Func<string, float, bool> crash = (wave, delay) => wave.StartsWith("Wave A") ? delay > 0.2f : delay < 0.1f;
        var attempts = new List<(string wave, float delay, bool won)>();
        for (int i = 0; i < 8; i++) attempts.Add(Attempt(crash));

        string[] waves = { "Wave A", "Wave A", "Wave A", "Wave A", "Wave B", "Wave B", "Wave B", "Wave A" };
        float[] delays = { 0, 0.125f, 0.25f, 0.375f, 0, 0.125f, 0.25f, 0 };
        bool[] won = { true, true, false, false, false, true, true, true };
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(waves[i], attempts[i].wave);
            // A launch lands on a frame at or after the scheduled delay, so the allowed range
            // reaches slightly above the expected value.
            Assert.InRange(attempts[i].delay, delays[i] - 0.001f, delays[i] + 0.021f);
            Assert.Equal(won[i], attempts[i].won);
        }

        string separator = "==================================================================";
        // Both result files end with a blank line and the separator block written once every wave
        // has been swept.
        Assert.Equal(new[] { "50", "66", "", separator, "WAVES FINISHED, RESTART FROM THE BEGINNING", separator }, File.ReadAllLines(Path.Combine(ResultFolder, "difficultyInfo.txt")));
        Assert.Equal(new[] { "1&2", "2", "", separator, "WAVES FINISHED, RESTART FROM THE BEGINNING", separator }, File.ReadAllLines(Path.Combine(ResultFolder, "checkFirstLaunch.txt")));
    }

    [Fact]
    public void WaveTesterPlaysItsWaveAndReloadsTheSceneOnAWinAndOnALoss()
    {
        GameObject wavePrefab = TutorialScene.WavePrefab("Tested Wave");
        // Counts scene builds, which is how each reload is detected.
        int built = 0;
        Host.SceneBuilder = scene =>
        {
            if (scene != "Test") return;
            built++;
            TutorialScene.BallObjects();
            Obj("Hint", null, typeof(Animator)).AddComponent<Hint>();
            Add<WaveTester>("Wave Tester")._wavePref = wavePrefab;
            Add<LoadScene>("Reload Bttn");
        };
        Host.Launch("Test");

        foreach (bool crash in new[] { false, true })
        {
            // Each round ends when the builder runs again, that is, when the scene has reloaded
            // after the win or loss.
            int scene = built;
            Wave wave = null;
            Assert.True(_host.Run(() => (wave = UnityEngine.Object.FindObjectOfType<Wave>()) != null && UnityEngine.Object.FindObjectOfType<PlayerManager>().canLaunch));
            Assert.True(wave.Test);
            Assert.Equal("Tested Wave(Clone)", wave.name);
            Assert.True(wave.StartGame);

            Input.Click(new Vector3(540, 960, 0));
            Player ball = UnityEngine.Object.FindObjectOfType<Player>();
            Assert.True(_host.Run(() => ball.CanMove));
            // crash decides whether the ball runs into the dash. The scene must reload in both
            // cases.
            Assert.True(_host.Run(() => built > scene, () => crash));
            Assert.Equal("Test", SceneManager.GetActiveScene().name);
        }

        UnityEngine.Object.FindObjectOfType<LoadScene>().LoadTest();
        Host.Frame();
        // The first launch, the two reloads after the win and the loss, and the reload button's
        // load add up to four builds.
        Assert.Equal(4, built);
    }
}

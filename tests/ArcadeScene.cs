using System;
using System.Collections.Generic;
using System.IO;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using static GameTest;

/// <summary>
/// The "Arcade" scene as its scene file holds it (manager, ball on its line, power-up bar, panels,
/// popups, services), with levels of small wave prefabs (one static line, one linear dash), and the host's
/// side of playing it: the animation events the waves, the ball and the transition fire.
/// </summary>
public class ArcadeScene
{
    public GameManager Gm;
    public ArcadeManager Manager;
    public PlayerManager Players;
    public Player Player;
    public PowerUp PowerUp;
    public GameOverPanel GameOver;
    public ArcadeRewardPopup RewardPopup;
    public CharUnlockedPopup CharPopup;
    public PauseElements Pause;
    public Hint Hint;
    public TransitionPanel Transition;
    public Money Money;

    readonly HashSet<UnityEngine.Object> _seen = new HashSet<UnityEngine.Object>();
    readonly HashSet<UnityEngine.Object> _appeared = new HashSet<UnityEngine.Object>();

    /// <summary>Launches the "Arcade" scene (as entered from a session begun on the splash screen) and builds it.</summary>
    public static ArcadeScene Launch(int levels = 2, int waves = 2)
    {
        PlayFab.PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";//Set by the splash screen
        ArcadeScene s = null;
        Host.SceneBuilder = scene => { if (scene == "Arcade") s = Build(levels, waves); };
        Host.Launch("Arcade");
        return s;
    }

    /// <summary>Builds the scene: `levels` WaveContainers of `waves` wave prefabs each (named "Wave L{l}W{w}").</summary>
    public static ArcadeScene Build(int levels = 2, int waves = 2)
    {
        var s = new ArcadeScene();
        // The characters' asset is one for the project: a scene's GameManager holds the one already loaded.
        GameManager kept = UnityEngine.Object.FindObjectOfType<GameManager>();
        GameManager gm = GameManagerObject();
        if (kept != null) gm._characterManager = kept._characterManager;
        s.Gm = kept ?? gm;

        var audio = Add<AudioManager>("AudioManager");
        foreach (var clip in typeof(AudioManager).GetFields()) if (clip.FieldType == typeof(AudioClip)) clip.SetValue(audio, new AudioClip(clip.Name));
        Add<AdManager>("AdManager");
        s.Hint = Obj("Hint", null, typeof(Animator)).AddComponent<Hint>();

        var canvas = Obj("Canvas", null, typeof(RectTransform));
        s.Transition = Obj("Transition Panel", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<TransitionPanel>();
        TextObj("Text", s.Transition.gameObject);
        s.Transition.gameObject.SetActive(false);
        s.Pause = Obj("Pause Elements", canvas, typeof(Animator)).AddComponent<PauseElements>();
        s.Money = MoneyCounter("Money", canvas);

        // The manager, with its levels
        var am = Obj("ArcadeManager", null, typeof(AudioSource)).AddComponent<ArcadeManager>();
        s.Manager = am;
        am._levels = new WaveContainer[levels];
        for (int l = 0; l < levels; l++)
        {
            am._levels[l] = ScriptableObject.CreateInstance<WaveContainer>();
            am._levels[l]._waves = new GameObject[waves];
            for (int w = 0; w < waves; w++) am._levels[l]._waves[w] = WavePrefab("Wave L" + l + "W" + w);
        }
        am._scoreText = TextObj("Score", canvas);
        am._lifeQuantity = TextObj("Lives", canvas);
        am._SCOREText = TextObj("SCORE", canvas, "SCORE");
        am._secondHintText = TextObj("Second Hint", canvas);
        am._money = s.Money;
        am._transitionalPanel = s.Transition;
        am._backgroundFtr = Add<Image>("Background Footer", canvas);
        am._foregroundFtr = Add<Image>("Foreground Footer", canvas);
        am._normalFtr = Add<Image>("Normal Footer", canvas);
        am._header = Add<Image>("Header", canvas);
        am._leftCircle = Add<Image>("Left Circle", canvas);
        am._rightCircle = Add<Image>("Right Circle", canvas);
        am._lastStepsProgress = new[] { Add<SVGImage>("Step 1", canvas), Add<SVGImage>("Step 2", canvas) };
        am._charManager = s.Gm._characterManager;

        // The ball on its line: out to x 8 and back to x 0.5 in one second
        s.Players = Obj("PlayerManager", null, typeof(AudioSource)).AddComponent<PlayerManager>();
        var playerLine = Obj("Player Line", null, typeof(Animator)).AddComponent<EnemyLine>();
        playerLine._spawnPoints = new[] { Point("Start", playerLine.gameObject, 0.5f), Point("End", playerLine.gameObject, 8f) };
        var ball = Obj("Player", playerLine.gameObject, typeof(Animator), typeof(AudioSource), typeof(CircleCollider2D));
        ball.transform.localPosition = new Vector3(0.5f, 0, 0);
        s.Player = ball.AddComponent<Player>();
        s.Player.time = 1f;

        s.PowerUp = AdventureTest.PowerUpBar(canvas);

        // Game over panel, with its own money counter and ad banners
        s.GameOver = AdventureTest.GameOver(canvas, MoneyCounter("Panel Money", canvas));

        // Reward popup: three slots of four badges (life, slow-down, explosion, shield)
        var popup = Obj("Arcade Reward Popup", canvas, typeof(RectTransform), typeof(Animator));
        s.RewardPopup = popup.AddComponent<ArcadeRewardPopup>();
        s.RewardPopup._rewards = new ArcadeRewards[3];
        for (int i = 0; i < 3; i++)
        {
            var slot = Obj("Reward " + i, popup).AddComponent<ArcadeRewards>();
            slot._badges = new GameObject[4];
            for (int b = 0; b < 4; b++) { slot._badges[b] = Obj("Badge " + b, slot.gameObject); slot._badges[b].SetActive(false); }
            slot._quantityText = TextObj("Quantity", slot.gameObject);
            s.RewardPopup._rewards[i] = slot;
        }
        s.RewardPopup._advElement = Obj("Adv Element", popup);
        s.RewardPopup._noAdvElement = Obj("No Adv Element", popup);
        s.RewardPopup._adBttn = Add<Button>("Ad Button", s.RewardPopup._advElement);
        s.RewardPopup._closeBttn = new[] { Add<Button>("Close", popup), Add<Button>("Continue", popup) };
        s.RewardPopup._coverPanel = Add<Button>("Cover", popup);
        s.RewardPopup._adText = TextObj("Ad Text", s.RewardPopup._advElement, "WATCH").gameObject;
        s.RewardPopup._adIcon = Add<SVGImage>("Ad Icon", s.RewardPopup._advElement).gameObject;
        s.RewardPopup._lifeIcon = Add<SVGImage>("Life Icon", s.RewardPopup._advElement).gameObject;
        s.RewardPopup._lifeIcon.transform.localPosition = new Vector3(60f, 0, 0);

        var charPopup = Obj("Char Unlocked Popup", canvas, typeof(RectTransform), typeof(Animator), typeof(AudioSource));
        s.CharPopup = charPopup.AddComponent<CharUnlockedPopup>();
        s.CharPopup._charImage = Add<SVGImage>("Character", charPopup);
        s.CharPopup._text = TextObj("Text", charPopup);
        return s;
    }

    static Transform Point(string name, GameObject parent, float x)
    {
        var p = Obj(name, parent);
        p.transform.localPosition = new Vector3(x, 0, 0);
        return p.transform;
    }

    static Money MoneyCounter(string name, GameObject parent)
    {
        var m = Obj(name, parent, typeof(RectTransform)).AddComponent<Money>();
        m.moneyText = TextObj("Text", m.gameObject);
        return m;
    }

    internal static AdsBanner Banner(string name, GameObject parent)
    {
        var b = Obj(name, parent, typeof(RectTransform), typeof(Button)).AddComponent<AdsBanner>();
        Add<SVGImage>("Background", b.gameObject);
        Add<SVGImage>("Video Icon", b.gameObject);
        b._moneyQuantity = TextObj("Quantity", b.gameObject);
        return b;
    }

    /// <summary>A wave prefab: one still line (spawn points 1 and 2 at its ends, 3 its middle) and one linear dash.</summary>
    public static GameObject WavePrefab(string name)
    {
        var line = Obj(name + " Line", null, typeof(Animator));
        line.AddComponent<EnemyLine>()._spawnPoints = new[] { Point("1", line, -1.5f), Point("2", line, 1.5f), Point("3", line, 0f) };
        Host.Prefab(line);

        var dash = Obj(name + " Dash", null, typeof(Animator), typeof(BoxCollider2D));
        dash.AddComponent<Dash>()._moveType = DashMovementType.Linear;
        Host.Prefab(dash);

        var wave = Obj(name).AddComponent<Wave>();
        wave.lines = new List<BrickLine> { new BrickLine { _lineType = LineType.Mobile, line = line, linePosition = new Vector3(3, 5, 0) } };
        wave.enemies = new List<BrickDash> { new BrickDash { enemy = dash, _time = 1.5f, _spawnPoint = 1, _lineIndex = 1 } };
        wave.cannones = new List<BrickCannon>();
        wave.portals = new List<BrickPortal>();
        return Host.Prefab(wave.gameObject);
    }

    /// <summary>
    /// The host's animation events of this frame: a wave line's appearance (IncreaseLineCount) and a dash's
    /// (StartToMove) one frame after they come (Start has run), the end of their "Destroy" animations
    /// (Destroy), the ball's destruction (ResetData) and the transition's "NoTutorial" (StartGame).
    /// </summary>
    public void Events()
    {
        if (Transition != null && Transition.GetComponent<Animator>().ConsumeTrigger("NoTutorial")) Transition.StartGame();
        foreach (Dash d in UnityEngine.Object.FindObjectsOfType<Dash>())
        {
            if (d.GetComponent<Animator>().ConsumeTrigger("Destroy")) { d.Destroy(); continue; }
            if (!_seen.Add(d) && _appeared.Add(d)) d.StartToMove();
        }
        foreach (EnemyLine l in UnityEngine.Object.FindObjectsOfType<EnemyLine>())
        {
            if (l.GetComponentInParent<Wave>() == null) continue;
            if (l.GetComponent<Animator>().ConsumeTrigger("Destroy")) { l.Destroy(); continue; }
            if (!_seen.Add(l) && _appeared.Add(l)) l.IncreaseLineCount();
        }
        if (Player != null && Player.GetComponent<Animator>().ConsumeTrigger("Destroy")) Player.ResetData();
    }

    /// <summary>Runs frames, firing the animation events, until the condition holds.</summary>
    public bool Until(Func<bool> condition, int maxFrames = 2000) => Host.FramesUntil(() => { Events(); return condition(); }, maxFrames);

    /// <summary>Waits until the ball can be launched, then taps the screen.</summary>
    public void LaunchBall()
    {
        Assert(Until(() => Players.canLaunch), "the ball never became launchable");
        Input.Click(new Vector3(540, 960, 0));
        Host.Frame();
    }

    /// <summary>Launches the ball and lets it come back: the wave is won.</summary>
    public void WinWave()
    {
        int score = Manager.Score;
        LaunchBall();
        Assert(Until(() => Manager.Score > score), "the wave was not won");
    }

    /// <summary>Launches the ball and lets a dash hit it on its way out.</summary>
    public void LoseWave()
    {
        int life = Manager.Life;
        LaunchBall();
        Assert(Until(() => Player.transform.localPosition.x >= 3f), "the ball did not go out");
        Player.gameObject.SendMessage("OnTriggerEnter2D", UnityEngine.Object.FindObjectOfType<Dash>().GetComponent<Collider2D>());
        Assert(Manager.Life == life - 1, "the hit cost no life");
    }

    /// <summary>Lets the dying wave go and the next one come (or the popup open), with its events.</summary>
    public void Settle(int frames = 10)
    {
        for (int i = 0; i < frames; i++) { Events(); Host.Frame(); }
    }

    static void Assert(bool ok, string what)
    {
        if (!ok) throw new Xunit.Sdk.XunitException(what);
    }
}

/// <summary>A GameTest that keeps the errors the engine logs (it logs a message's exception instead of throwing it).</summary>
public abstract class LoggedGameTest : GameTest
{
    readonly StringWriter _errors = new StringWriter();
    readonly TextWriter _stderr = Console.Error;

    protected LoggedGameTest() { Console.SetError(_errors); }

    public override void Dispose() { Console.SetError(_stderr); base.Dispose(); }

    protected void NoErrors() => Xunit.Assert.Equal("", _errors.ToString());

    /// <summary>The saved user data, as GameManager wrote it.</summary>
    protected UserData Saved()
    {
        using (var file = File.OpenRead(Path.Combine(DataPath, "playerInfo.dat")))
            return (UserData)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(file);
    }
}

using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the "Tutorial" and "Test" scenes hold (the ball on its line, wave prefabs of one line and one dash),
/// and the host's part while their waves play: the animation events of lines, dashes and the ball, and the
/// ball's trigger message when it runs into a dash.
/// </summary>
public class TutorialScene
{
    public TutorialManager Manager;
    public TutorialInfoPanel Panel;
    public Animator PanelAnim, HintAnim;
    public Money Money;
    public Player Ball;
    public Animator[] Dots;
    public SVGImage[] Lives;
    public GameObject Cover, TutorialBar, TutorialLives, LivesBar, ProgressBar;

    readonly Dictionary<int, int> _seen = new Dictionary<int, int>();
    bool _hit;

    /// <summary>
    /// A wave prefab: one still line crossing the ball's path at x 3.75, with one dash going along it.
    /// </summary>
    public static GameObject WavePrefab(string name)
    {
        var line = GameTest.Obj("Enemy Line", null, typeof(Animator));
        var enemyLine = line.AddComponent<EnemyLine>();
        var p1 = GameTest.Obj("Spawn Point 1", line);
        p1.transform.localPosition = new Vector3(-2, 0, 0);
        var p2 = GameTest.Obj("Spawn Point 2", line);
        p2.transform.localPosition = new Vector3(2, 0, 0);
        enemyLine._spawnPoints = new[] { p1.transform, p2.transform };
        GameTest.Add<LineImage>("Line Image", line);

        var dash = GameTest.Obj("Dash", null, typeof(Animator), typeof(CircleCollider2D));
        dash.AddComponent<Dash>()._moveType = DashMovementType.Linear;

        var wave = GameTest.Add<Wave>(name);
        wave.lines = new List<BrickLine> { new BrickLine { _lineType = LineType.Mobile, line = Host.Prefab(line), linePosition = new Vector3(3.75f, 0, 0), lineRotation = new Vector3(0, 0, 90) } };
        wave.enemies = new List<BrickDash> { new BrickDash { enemy = Host.Prefab(dash), _dashType = DashType.Normal, _time = 1f, _spawnPoint = 1, _lineIndex = 1 } };
        wave.cannones = new List<BrickCannon>();
        wave.portals = new List<BrickPortal>();
        return Host.Prefab(wave.gameObject);
    }

    /// <summary>
    /// The ball's objects: the player manager, the ball's line (from x 0 to 7.5) and the ball on it, one
    /// second out and back, and the audio manager.
    /// </summary>
    public static Player BallObjects()
    {
        var audio = GameTest.Add<AudioManager>("AudioManager");
        audio._launchPlayer = new AudioClip("launch");
        audio._enemyDestroy = new AudioClip("destroy");
        audio._waveWin = new AudioClip("wave win");
        audio._gameWin = new AudioClip("game win");
        GameTest.Obj("Player Manager", null, typeof(AudioSource)).AddComponent<PlayerManager>();

        var line = GameTest.Obj("Player Line", null, typeof(Animator));
        var playerLine = line.AddComponent<EnemyLine>();
        var start = GameTest.Obj("Start", line);
        var end = GameTest.Obj("End", line);
        end.transform.localPosition = new Vector3(7.5f, 0, 0);
        playerLine._spawnPoints = new[] { start.transform, end.transform };
        var ball = GameTest.Obj("Player", line, typeof(Animator), typeof(AudioSource), typeof(CircleCollider2D)).AddComponent<Player>();
        ball.time = 1f;
        return ball;
    }

    /// <summary>
    /// The "Tutorial" scene: GameManager, the hint, the money counter, the ball, the lives and progress bars
    /// (the game's ones hidden until step 5), the info panel (its animator starting at step 1) and the
    /// tutorial manager with its two levels.
    /// </summary>
    public static TutorialScene Build(WaveContainer[] levels)
    {
        var s = new TutorialScene();
        GameTest.GameManagerObject();
        s.HintAnim = GameTest.Obj("Hint", null, typeof(Animator)).GetComponent<Animator>();
        s.HintAnim.gameObject.AddComponent<Hint>();
        s.Money = GameTest.Add<Money>("Money");
        s.Money.moneyText = GameTest.TextObj("Money Text", s.Money.gameObject, "25");
        s.Ball = BallObjects();

        s.ProgressBar = GameTest.Obj("Progress Bar");
        s.Dots = new Animator[3];
        for (int i = 0; i < 3; i++) s.Dots[i] = GameTest.Obj("Dot " + i, s.ProgressBar, typeof(Animator)).GetComponent<Animator>();
        s.ProgressBar.SetActive(false);
        s.LivesBar = GameTest.Obj("Lives");
        s.Lives = new SVGImage[3];
        for (int i = 0; i < 3; i++) s.Lives[i] = GameTest.Add<SVGImage>("Life " + i, s.LivesBar);
        s.LivesBar.SetActive(false);
        s.TutorialBar = GameTest.Obj("Tutorial Progress Bar");
        s.TutorialLives = GameTest.Obj("Tutorial Lives");

        var panel = GameTest.Obj("Tutorial Info Panel", null, typeof(Animator), typeof(AudioSource));
        s.PanelAnim = panel.GetComponent<Animator>();
        s.PanelAnim.SetInteger("State", 1);
        s.Panel = panel.AddComponent<TutorialInfoPanel>();
        s.Panel._prize = GameTest.TextObj("Prize", panel, "+250");
        s.Cover = GameTest.Obj("Cover Panel", panel, typeof(RectTransform), typeof(Button));
        s.Panel._coverPanel = s.Cover;
        s.Panel._tutorialProgressBar = s.TutorialBar;
        s.Panel._tutorialLives = s.TutorialLives;
        s.Panel._lives = s.LivesBar;
        s.Panel._progressBar = s.ProgressBar;
        s.Panel._money = s.Money;

        s.Manager = GameTest.Obj("Tutorial Manager", null, typeof(AudioSource)).AddComponent<TutorialManager>();
        s.Manager._levels = levels;
        s.Manager.waveDots = s.Dots;
        s.Manager.life_01 = s.Lives[0];
        s.Manager.life_02 = s.Lives[1];
        s.Manager.life_03 = s.Lives[2];
        s.Manager._money = s.Money;
        return s;
    }

    public static WaveContainer Level(params GameObject[] waves)
    {
        var level = ScriptableObject.CreateInstance<WaveContainer>();
        level._waves = waves;
        return level;
    }

    /// <summary>
    /// The host's part before a frame: lines and dashes end their appear animations (IncreaseLineCount,
    /// StartToMove), destroy animations end (Destroy; the ball's one resets it), and the ball, once past
    /// the dash's line, runs into the dash when the scene says so.
    /// </summary>
    public void Events(System.Func<bool> hits = null)
    {
        foreach (Dash dash in Object.FindObjectsOfType<Dash>())
        {
            if (Appeared(dash)) dash.SendMessage("StartToMove");
            if (dash.GetComponent<Animator>().ConsumeTrigger("Destroy")) dash.SendMessage("Destroy");
        }
        foreach (EnemyLine line in Object.FindObjectsOfType<EnemyLine>())
        {
            if (line.GetComponentInParent<Wave>() == null) continue;
            if (Appeared(line)) line.SendMessage("IncreaseLineCount");
            if (line.GetComponent<Animator>().ConsumeTrigger("Destroy")) line.SendMessage("Destroy");
        }
        Player ball = Object.FindObjectOfType<Player>();
        if (ball == null) return;
        if (ball.GetComponent<Animator>().ConsumeTrigger("Destroy")) ball.SendMessage("ResetData");
        if (!ball.CanMove) _hit = false;
        else if (!_hit && ball.transform.localPosition.x >= 3.75f && hits != null && hits())
        {
            _hit = true;
            ball.SendMessage("OnTriggerEnter2D", Object.FindObjectOfType<Dash>().GetComponent<Collider2D>());
        }
    }

    /// <summary>True once, when an object's appear animation ends: a few frames after it was first seen.</summary>
    bool Appeared(Component c)
    {
        if (!_seen.TryGetValue(c.GetInstanceID(), out int frame)) _seen[c.GetInstanceID()] = frame = Time.frameCount;
        return Time.frameCount == frame + 3;
    }

    /// <summary>Frames, with the host's part before each, until the condition holds.</summary>
    public bool Run(System.Func<bool> until, System.Func<bool> hits = null, int maxFrames = 2000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (until()) return true;
            Events(hits);
            Host.Frame();
        }
        return until();
    }
}

/*
 * Builds the Home and Levels scenes in code for the test host. It also provides HomeTest, the base
 * class that maps scene names to these builders and runs the splash through to Home. Build creates
 * each object with the fields its scripts read already set, and puts the interactive pieces in
 * their starting state: badges and markers hidden, buttons disabled. It stores the pieces tests
 * reach in the static Current, which HomeTest exposes as s. The canvas is scaled so that its 1080
 * units span the 5.625 world units of the screen. HomeTest also captures standard error from
 * construction until Dispose, so NoErrors can fail a test on anything logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SVGImporter;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;
using static GameTest;

/// <summary>
/// The "Home" scene as its scene file holds it (manager, layout adapter, world carousel with its world
/// scenes and progress markers, cover panel and popups, transitions, the demo wave with a dash and the home
/// player, ads), and the "Levels" scene (world carousel of level buttons, transition).
/// </summary>
public class HomeScene
{
    /// <summary>
    /// Set by each Build, so it points at the most recently built Home; a later Home load replaces
    /// it.
    /// </summary>
    public static HomeScene Current;

    public HomeManager Manager;
    public UIAdapter Adapter;
    public WorldPanelController Worlds;
    public HomeCoverPanel Cover;
    public Animator ArcadePopup, OptionPanel, RatePopup, FBCover, FBPopup;
    public OptionButtons Options;
    public RateUsBttn RateUs;
    public HomeTransitionPanel Transition;
    public CircleTransitionPanel Circle;
    public FBConnect Link;
    public DailyReward Daily;
    public RewardBox Box;
    public AdManager Ads;
    public Wave Wave;
    public Dash DemoDash, HomePlayerDash;
    public HomePlayer HomePlayer;

    public static HomeScene Build()
    {
        // Assigned before any object is made, so Current is the new scene even while it is being
        // built.
        var s = Current = new HomeScene();
        s.Ads = Add<AdManager>("AdManager");

        // The demo wave: a line whose dash runs into the home player on the line beside it
        s.Wave = Add<Wave>("Home Wave");
        // Empty lists rather than null for the wave's other brick kinds, since the demo wave has
        // only lines.
        s.Wave.lines = new List<BrickLine>();
        s.Wave.cannones = new List<BrickCannon>();
        s.Wave.enemies = new List<BrickDash>();
        s.Wave.portals = new List<BrickPortal>();
        var line = Obj("Dash Line", s.Wave.gameObject, typeof(Animator)).AddComponent<EnemyLine>();
        line._lineType = LineType.HomeMobile;
        s.DemoDash = NewDemoDash("Home Dash", line.gameObject);
        // The dash sits at x 0.5 on its line.
        s.DemoDash.transform.localPosition = new Vector3(0.5f, 0, 0);
        // The dash to spawn is a second dash, built with no parent and registered as a prefab, so
        // spawning copies it rather than the scene object.
        s.DemoDash.GetComponent<HomeDash>()._dashToSpawn = Host.Prefab(NewDemoDash("Home Dash", null)).gameObject;
        var playerLine = Obj("Player Line", s.Wave.gameObject, typeof(Animator)).AddComponent<EnemyLine>();
        playerLine._lineType = LineType.HomeMobile;
        s.HomePlayerDash = HomeBall(playerLine.gameObject);
        // The HomePlayer component lives on the ball child, so it is looked up below the dash.
        s.HomePlayer = s.HomePlayerDash.GetComponentInChildren<HomePlayer>();
        // Same arrangement for the home player: a parentless copy registered as its prefab.
        s.HomePlayer._dashToSpawn = Host.Prefab(HomeBall(null)).gameObject;

        var border = Add<GameBorder>("Game Border");
        border._leftBorder = Obj("Left Border", border.gameObject);
        border._rightBorder = Obj("Right Border", border.gameObject);

        // World scenes under the carousel, and their progress markers
        var sim = Add<SimulationWorld>("Simulation World");
        sim.world = new GameObject[4];
        // Each world sits one screen width, 5.625, to the right of the one before; for example,
        // World 3 is at x 16.875.
        for (int i = 0; i < 4; i++) { sim.world[i] = Obj("World " + i, sim.gameObject); sim.world[i].transform.position = new Vector3(5.625f * i, 0, 0); }
        var progress = Add<ProgressController>("Progress");
        progress._progress = new HomeProgress[4];
        for (int i = 0; i < 4; i++)
        {
            var p = Obj("Progress " + (i + 1), progress.gameObject, typeof(Animator)).AddComponent<HomeProgress>();
            p._fullDot = Add<SVGImage>("Full Dot", p.gameObject).gameObject;
            p._check = Obj("Check", p.gameObject);
            p._fullDot.SetActive(false);//Hidden until ProgressController shows them
            p._check.SetActive(false);
            // Markers sit 64 canvas units apart in one row.
            p.transform.localPosition = new Vector3(64f * i, -800f, 0);
            progress._progress[i] = p;
        }

        // The canvas: 1080 units across the 5.625 world units of the screen
        var canvas = Obj("Canvas", null, typeof(RectTransform));
        // x 2.8125 is half of 5.625, which centres the canvas across the screen.
        canvas.transform.position = new Vector3(2.8125f, 5f, 0);
        // One canvas unit is 5.625 / 1080, about 0.0052 world units, so 1080 units fill the width.
        canvas.transform.localScale = Vector3.one * (5.625f / 1080f);
        Add<SVGImage>("Background", canvas);

        var worlds = Obj("World Panel Controller", canvas, typeof(RectTransform)).AddComponent<WorldPanelController>();
        s.Worlds = worlds;
        worlds.panel = (RectTransform)Obj("Worlds", canvas, typeof(RectTransform)).transform;
        worlds.center = (RectTransform)Obj("Center", canvas, typeof(RectTransform)).transform;
        worlds.bttn = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // World buttons are named "1" to "4" and sit 300 units apart on the panel.
            worlds.bttn[i] = Obj((i + 1).ToString(), worlds.panel.gameObject, typeof(RectTransform)).AddComponent<Button>();
            ((RectTransform)worlds.bttn[i].transform).anchoredPosition = new Vector2(300 * i, 0);
        }
        worlds._levelText = TextObj("Level Text", canvas);
        worlds._worldLock = Obj("World Lock", canvas);
        worlds._completedWorldBorder = Obj("Completed World Border", canvas, typeof(RectTransform));
        worlds._worldCheck = Obj("World Check", canvas);
        worlds._comingSoonImage = Obj("Coming Soon", canvas, typeof(RectTransform));
        worlds._loadingIcon = Obj("Loading Icon", canvas);
        worlds._worldLevel = Add<SVGImage>("World Level", canvas).gameObject;

        // Menu buttons: arcade, levels, shop, characters, link account, linked account
        var adapter = s.Adapter = Add<UIAdapter>("UI Adapter", canvas);
        adapter._backgroundImages = new SVGAsset[5];
        // Five empty SVG assets for the adapter's background choices.
        for (int i = 0; i < 5; i++) adapter._backgroundImages[i] = ScriptableObject.CreateInstance<SVGAsset>();
        string[] names = { "Arcade Bttn", "Levels Bttn", "Shop Bttn", "Characters Bttn", "Link Account Bttn", "Linked Account Bttn" };
        adapter._bttns = new RectTransform[6];
        for (int i = 0; i < 6; i++)
        {
            // Each button carries an Image and a Button, plus a Text child showing its own name.
            var b = Obj(names[i], canvas, typeof(RectTransform), typeof(Image), typeof(Button));
            TextObj("Text", b, names[i]);
            adapter._bttns[i] = (RectTransform)b.transform;
        }
        // The linked-account button starts hidden, while the link-account button shows.
        adapter._bttns[5].gameObject.SetActive(false);
        adapter._arcadeLock = Obj("Arcade Lock", adapter._bttns[0].gameObject);
        adapter._arcadeLock.SetActive(false);
        adapter._arcadeRecord = Obj("Arcade Record", adapter._bttns[0].gameObject);
        TextObj("Record", adapter._arcadeRecord);
        adapter._arcadeRecord.SetActive(false);
        adapter._playIcon = Obj("Play Icon", canvas, typeof(RectTransform));
        adapter._playIcon.SetActive(false);
        adapter._attentionBadges = new GameObject[3];
        // Attention badges on the first three buttons (arcade, levels and shop), all hidden at
        // start.
        for (int i = 0; i < 3; i++) { adapter._attentionBadges[i] = Obj("Attention Badge " + i, adapter._bttns[i].gameObject); adapter._attentionBadges[i].SetActive(false); }

        // The cover and the popups it opens
        s.ArcadePopup = Obj("Arcade Popup", canvas, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        // The arcade popup's OK button starts disabled.
        Add<Button>("Ok Bttn", s.ArcadePopup.gameObject).interactable = false;
        s.OptionPanel = Obj("Option Panel", canvas, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        s.Options = s.OptionPanel.gameObject.AddComponent<OptionButtons>();
        s.Options._soundOn = Obj("Sound On", s.OptionPanel.gameObject);
        s.Options._soundOff = Obj("Sound Off", s.OptionPanel.gameObject);
        s.RatePopup = Obj("Rate Popup", canvas, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        s.RateUs = Add<RateUsBttn>("Rate Bttn", s.RatePopup.gameObject);
        s.Cover = Obj("Cover Panel", canvas, typeof(RectTransform), typeof(Animator), typeof(Button)).AddComponent<HomeCoverPanel>();
        // The cover starts non-interactive; the daily reward test checks that it becomes
        // interactive after Disappear.
        s.Cover.GetComponent<Button>().interactable = false;
        s.Cover._arcadePopup = s.ArcadePopup;
        s.Cover._optionPnl = s.OptionPanel;
        s.Cover._ratePopup = s.RatePopup;
        // The cover holds the popups it opens and the arcade button.
        s.Cover._arcBttn = adapter._bttns[0].GetComponent<Button>();
        s.Cover._hmrgBttn = Obj("Hamburger Bttn", canvas);
        s.Cover._clsBttn = Obj("Close Bttn", canvas);
        // The close button starts hidden, while the hamburger button shows.
        s.Cover._clsBttn.SetActive(false);

        // The link account popup
        s.FBCover = Obj("FB Cover", canvas, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        s.FBPopup = Obj("FB Alert Popup", canvas, typeof(RectTransform), typeof(Animator)).GetComponent<Animator>();
        s.Link = s.FBPopup.gameObject.AddComponent<FBConnect>();
        s.Link._linkBttn = Add<Button>("Link Bttn", s.FBPopup.gameObject);
        s.Link._failedMessage = TextObj("Failed Text", s.FBPopup.gameObject, "Something went wrong").gameObject;
        // The failure message stays hidden unless a link attempt fails.
        s.Link._failedMessage.SetActive(false);

        // The daily reward popup: its box and the daily ad's banner
        s.Daily = Obj("Daily Reward", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<DailyReward>();
        s.Daily._rewardText = TextObj("Reward", s.Daily.gameObject);
        var banner = Obj("Daily Ads Banner", s.Daily.gameObject, typeof(RectTransform), typeof(Button));
        s.Daily._adsBanner = banner.AddComponent<AdsBanner>();
        s.Daily._adsBanner._moneyQuantity = TextObj("Quantity", banner);
        // The video icon, the gold figure and the banner's button all start off; the reward box's
        // flash turns them on when an ad can be shown.
        Add<SVGImage>("Video Icon", banner).enabled = false;
        s.Daily._adsBanner._moneyQuantity.enabled = false;
        banner.GetComponent<Button>().interactable = false;
        s.Box = Obj("Reward Box", s.Daily.gameObject, typeof(RectTransform), typeof(Button)).AddComponent<RewardBox>();
        s.Box._reward = Obj("Reward", s.Box.gameObject, typeof(Animator)).GetComponent<Animator>();
        s.Box._flash = Obj("Flash", s.Box.gameObject, typeof(Animator)).GetComponent<Animator>();

        s.Transition = Obj("Home Transition Panel", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<HomeTransitionPanel>();
        s.Circle = Obj("Circle Transition Panel", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<CircleTransitionPanel>();
        // The manager is added last, when every object above already exists.
        s.Manager = Add<HomeManager>("HomeManager");
        return s;
    }

    // A linear demo dash with its collider piece
    static Dash NewDemoDash(string name, GameObject line)
    {
        // Moves linearly for 3 seconds at speed 2 toward x 4 on its line. A collider child holds
        // DashEnemyCollider. A null line makes a root object, as the prefab copy needs.
        var go = Obj(name, line, typeof(Animator));
        var dash = go.AddComponent<Dash>();
        dash._moveType = DashMovementType.Linear;
        dash.time = 3f;
        dash._speed = 2f;
        dash._endPosition = new Vector3(4f, 0, 0);
        go.AddComponent<HomeDash>();
        Obj("Collider", go, typeof(PolygonCollider2D)).AddComponent<DashEnemyCollider>();
        return dash;
    }

    // The home player: a ball moving like a dash, whose child takes the hits
    static Dash HomeBall(GameObject line)
    {
        var go = Obj("Home Player", line, typeof(Animator));
        var dash = go.AddComponent<Dash>();
        dash._moveType = DashMovementType.Linear;
        dash.time = 2f;
        dash._speed = 1f;
        // The ball rises to y 3, and its child with the circle collider takes the hits.
        dash._endPosition = new Vector3(0, 3f, 0);
        Obj("Ball", go, typeof(CircleCollider2D)).AddComponent<HomePlayer>();
        return dash;
    }

    /// <summary>The "Levels" scene: a carousel of world buttons "1".."4" and 25 level buttons.</summary>
    public static WorldCarouselController BuildLevels()
    {
        // The 25 level buttons each get three state images: Locked in grey, Done in green, and
        // Next left at its default colour.
        var canvas = Obj("Canvas", null, typeof(RectTransform));
        var c = Obj("World Carousel", canvas, typeof(RectTransform)).AddComponent<WorldCarouselController>();
        c.panel = (RectTransform)Obj("Worlds", canvas, typeof(RectTransform)).transform;
        c.center = (RectTransform)Obj("Center", canvas, typeof(RectTransform)).transform;
        c.bttn = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            c.bttn[i] = Obj((i + 1).ToString(), c.panel.gameObject, typeof(RectTransform), typeof(Button));
            ((RectTransform)c.bttn[i].transform).anchoredPosition = new Vector2(300 * i, 0);
        }
        c._levelBttns = new LevelButton[25];
        for (int i = 0; i < 25; i++)
        {
            var b = Obj("Level " + (i + 1), canvas, typeof(RectTransform), typeof(Button));
            TextObj("Text", b, (i + 1).ToString());
            var images = new SVGImage[3];
            for (int k = 0; k < 3; k++) images[k] = Add<SVGImage>(new[] { "Locked", "Done", "Next" }[k], b);
            images[0].color = Color.gray;
            images[1].color = Color.green;
            c._levelBttns[i] = b.AddComponent<LevelButton>();
            c._levelBttns[i]._images = images;
        }
        // A transition panel, so the scene can transition back Home.
        Obj("Home Transition Panel", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<HomeTransitionPanel>();
        return c;
    }
}

/// <summary>
/// Base of the Home, Levels, daily reward and account tests: the splash (offline: no network here) leads
/// Home, the host fires the transitions' animation events, and nothing may log an error.
/// </summary>
public abstract class HomeTest : GameTest
{
    /// <summary>
    /// Collects everything written to standard error during the test.
    /// </summary>
    readonly StringWriter _errors = new StringWriter();
    /// <summary>
    /// The original error writer, restored in Dispose.
    /// </summary>
    readonly TextWriter _stderr = Console.Error;
    protected HomeScene s => HomeScene.Current;
    protected WorldCarouselController Levels;

    protected HomeTest()
    {
        // Redirected in the constructor, so errors from the first launch are caught too.
        Console.SetError(_errors);
        Host.SceneBuilder = Build;
    }

    public override void Dispose()
    {
        // Restored before base.Dispose, so anything written during teardown goes to the real
        // stream.
        Console.SetError(_stderr);
        base.Dispose();
    }

    void Build(string scene)
    {
        // Any other scene name builds nothing.
        if (scene == "Splash Screen") SplashScene();
        else if (scene == "Home") HomeScene.Build();
        else if (scene == "Levels") Levels = HomeScene.BuildLevels();
        // The other menu scenes: the transition back Home that the back key uses; the Shop holds its GameManager
        else if (scene == "Shop" || scene == "Characters")
        {
            // Only the Shop gets a GameManager object; both scenes get the transition panel back
            // Home.
            if (scene == "Shop") GameManagerObject();
            Obj("Home Transition Panel", null, typeof(Animator)).AddComponent<HomeTransitionPanel>();
        }
    }

    /// <summary>
    /// The captured text is both the condition and the failure message, so a failing test shows
    /// what was logged.
    /// </summary>
    protected void NoErrors() => Assert.True(_errors.ToString() == "", _errors.ToString());

    protected GameManager Gm => UnityEngine.Object.FindObjectOfType<GameManager>();

    /// <summary>The splash with world 1 at `level` on a fresh install; `atSplash` runs before Play.</summary>
    protected void LaunchSplash(int level, Action atSplash = null)
    {
        // Written before the launch so the splash starts with it. The builder is set again because
        // a test may have replaced it.
        GameManager._worldData["world_1"] = level;
        Host.SceneBuilder = Build;
        Host.Launch("Splash Screen");
        Host.Frame();
        // Runs after the splash's first frame and before Play.
        atSplash?.Invoke();
    }

    /// <summary>Play on the splash, on to Home, and its first frame.</summary>
    protected void PlayToHome()
    {
        Gm.PlayGame();
        // The splash must end on Home.
        Assert.Equal("Home", RunSplashUntilNextScene());
        Host.Frame();
    }

    protected void ToHome(int level, Action atSplash = null)
    {
        LaunchSplash(level, atSplash);
        PlayToHome();
    }

    /// <summary>A new launch on a new install: saves of the last one deleted.</summary>
    protected void Reinstall()
    {
        Relaunch();
        // Both save files are deleted after the relaunch; File.Delete does not throw when a file
        // is absent.
        File.Delete(Path.Combine(DataPath, "playerInfo.dat"));
        File.Delete(Path.Combine(DataPath, "gameState.dat"));
    }

    /// <summary>Fires the transition's "Load" animation event once it appeared; the scene then loaded.</summary>
    protected string LoadThroughTransition()
    {
        var t = UnityEngine.Object.FindObjectOfType<HomeTransitionPanel>();
        // Fails unless the transition was asked to appear, and consumes that trigger.
        Assert.True(t.GetComponent<Animator>().ConsumeTrigger("Appear"));
        // Load plays the part of the animation event at the end of the appear animation.
        t.Load();
        Host.Frame();
        return SceneManager.GetActiveScene().name;
    }

    protected UserData Saved()
    {
        // Reads the user data as last written to playerInfo.dat, not the values in memory.
        using (var file = File.OpenRead(Path.Combine(DataPath, "playerInfo.dat")))
            return (UserData)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(file);
    }
}

/*
 * Builds the Adventure scene in code, object by object, with small generated worlds, and offers
 * static steps that do by hand what the engine or a player would: animation events called once
 * their trigger is seen, taps, and a ball hit sent as a message. Build is handed to the host as
 * its SceneBuilder to make each named scene. StartAtHome saves a state, relaunches and plays from
 * the splash to Home. PlayWorldFromHome, StartLevel and BeginWave bring in a level's first wave,
 * and WinWave, HitBall and EndWave play a wave out. Waves and DashesPerWave shape every world
 * built after they are set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using SVGImporter;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The objects of the "Adventure" scene as its scene file holds them, with worlds of short levels (Home is
/// HomeScene's), and the host's part in playing them: animation events, clicks and hits.
/// </summary>
public abstract class AdventureTest : GameTest
{
    /// <summary>
    /// These are static, so a value set by one case would stay for the next; the constructor puts
    /// both back to their defaults. World reads them when the scene is built, so any change must
    /// come before the Adventure scene is made.
    /// </summary>
    public static int Waves = 2;//Waves of each level
    public static int DashesPerWave = 1;//Dashes of the wave's one line

    protected AdventureTest()
    {
        Waves = 2;
        DashesPerWave = 1;
    }

    /// <summary>
    /// FindObjectOfType gives one live object of the type, or null. The properties below search
    /// again on every use, so they follow scene changes. CurrentWave throws when no WorldManager is
    /// found.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static WorldManager Manager => Find<WorldManager>();
    public static Player Ball => Find<Player>();
    public static PowerUp Bar => Find<PowerUp>();
    public static GameOverPanel OverPanel => Find<GameOverPanel>();
    public static TransitionPanel Transition => Find<TransitionPanel>();
    public static Wave CurrentWave => Manager.GetComponentInChildren<Wave>();
    public static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Builds the scenes the adventure tests pass through.</summary>
    public static void Build(string scene)
    {
        // Any other scene name builds nothing.
        if (scene == "Splash Screen") SplashScene();
        else if (scene == "Home") HomeScene.Build();
        else if (scene == "Adventure") Adventure();
    }

    /// <summary>
    /// A player with a saved progress: first launch, the given state saved, a new launch that goes
    /// from the splash screen (Play) to Home.
    /// </summary>
    protected void StartAtHome(System.Action setSave)
    {
        // There are two launches. The first sets the popup and rating flags, lets setSave change
        // GameManager's state (it may override those flags), and has SaveUserDataOnMemory write
        // the save. After Relaunch, the second launch starts from that save and taps Play.
        Host.SceneBuilder = Build;
        Host.Launch("Splash Screen");
        Host.Frame();
        GameManager._FBPopupAppeared = true;
        GameManager._rateUs = "Rated";
        setSave();
        Find<GameManager>().SaveUserDataOnMemory();
        Relaunch();
        Host.SceneBuilder = Build;
        Host.Launch("Splash Screen");
        Host.Frame();
        Find<GameManager>().PlayGame();
        // The splash must lead to Home, or the helper's Assert fails.
        Assert("Home", RunSplashUntilNextScene());
        Host.Frame();
    }

    /// <summary>Home's play button of a world, then the circle transition's animation event.</summary>
    public static void PlayWorldFromHome(int world)
    {
        Find<WorldPanelController>().PlayLevel(world);
        var circle = Find<CircleTransitionPanel>();
        // The scene is loaded only when the circle's Appear trigger was set, as the animation's
        // event would do. Without it the world is not entered, and later steps find no Adventure
        // objects.
        if (circle.GetComponent<Animator>().ConsumeTrigger("Appear")) circle.LoadScene();
        Host.Frame();
    }

    /// <summary>The transition's "NoTutorial" animation ends with StartGame; then the first wave begins.</summary>
    public static void StartLevel()
    {
        // This fails unless the transition chose the no-tutorial animation.
        Assert(true, Transition.GetComponent<Animator>().ConsumeTrigger("NoTutorial"));
        Transition.StartGame();
        BeginWave();
    }

    /// <summary>The wave's lines appear (IncreaseLineCount), its dashes appear (StartToMove).</summary>
    public static void BeginWave()
    {
        // Two frames between steps let the objects made by each step run before the next. LineList
        // is copied so the loop still works if IncreaseLineCount changes the list.
        Host.Frame(2);
        Wave wave = CurrentWave;
        foreach (EnemyLine line in wave.LineList.ToList()) line.IncreaseLineCount();
        Host.Frame(2);
        foreach (Dash dash in wave.GetComponentsInChildren<Dash>()) dash.StartToMove();
        Host.Frame(2);
    }

    /// <summary>A tap on the screen.</summary>
    public static void Click()
    {
        Input.Click(new Vector3(540, 960, 0));
        Host.Frame();
    }

    /// <summary>The ball is launched and comes back untouched.</summary>
    public static void WinWave()
    {
        Click();
        Assert(true, Ball.CanMove);
        // CanMove must be true right after the tap and go back to false within 500 frames, when
        // the ball has returned.
        Assert(true, Host.FramesUntil(() => !Ball.CanMove, 500));
    }

    /// <summary>The ball is launched and a dash touches it; its destroy animation resets it.</summary>
    public static void HitBall()
    {
        Click();
        // Five frames carry the ball out. The hit is then sent as the physics message with the
        // first collider found in the wave, so no real collision is needed.
        Host.Frame(5);
        Ball.SendMessage("OnTriggerEnter2D", CurrentWave.GetComponentInChildren<Collider2D>());
        // ResetData does what the end of the Destroy animation would, and runs only if the hit set
        // that trigger.
        if (Ball.GetComponent<Animator>().ConsumeTrigger("Destroy")) Ball.ResetData();
        Host.Frame();
    }

    /// <summary>The destroy animations of the wave's dashes and lines end; the next wave, if any, is made.</summary>
    public static void EndWave()
    {
        // Only dashes and lines whose Destroy trigger is set are ended, each by the method the
        // animation would call. The two frames afterwards let the next wave, if any, be made.
        foreach (Dash dash in Object.FindObjectsOfType<Dash>())
            if (dash.GetComponent<Animator>().ConsumeTrigger("Destroy")) dash.Destroy();
        foreach (EnemyLine line in Object.FindObjectsOfType<EnemyLine>())
            if (line.GetComponent<Animator>().ConsumeTrigger("Destroy")) line.Destroy();
        Host.Frame(2);
    }

    public static UserData SavedUser()
    {
        // Reads the save the game wrote under persistentDataPath. The file must exist and hold a
        // serialized UserData, or this throws.
        using (var file = File.OpenRead(Path.Combine(Application.persistentDataPath, "playerInfo.dat")))
            return (UserData)new BinaryFormatter().Deserialize(file);
    }

    /// <summary>
    /// This private helper shares xunit's name, so the class calls Xunit.Assert by its full name.
    /// </summary>
    static void Assert<T>(T expected, T actual) => Xunit.Assert.Equal(expected, actual);

    // ---- The "Adventure" scene ----
    static void Adventure()
    {
        // Objects that others refer to are made first: Money and the transition panel are handed
        // to the game over panel and to WorldManager below.
        MainCamera();
        GameManagerObject();
        var audio = Add<AudioManager>("AudioManager");
        audio._waveWin = new AudioClip("wave win"); audio._gameWin = new AudioClip("game win"); audio._gameLost = new AudioClip("game lost");
        Add<AdManager>("AdManager");
        var canvas = Obj("Canvas", null, typeof(RectTransform));
        var money = Add<Money>("Money", canvas);
        money.moneyText = TextObj("Money Text", money.gameObject, GameManager.userMoney.ToString());
        Obj("Hint", canvas, typeof(Animator)).AddComponent<Hint>();
        var progress = Add<Progress>("Progress", canvas);
        progress._waveDots = Enumerable.Range(1, 5).Select(i => Obj("Dot " + i, progress.gameObject, typeof(Animator)).GetComponent<Animator>()).ToArray();
        var transition = Obj("Transition Panel", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<TransitionPanel>();
        TextObj("Text", transition.gameObject);
        Obj("Pause", canvas, typeof(Animator)).AddComponent<PauseElements>();
        PowerUpBar(canvas);
        var reward = Add<TutorialPowerupReward>("Tutorial Reward", canvas);
        reward._powerUps = Enumerable.Range(1, 3).Select(i => Obj("Reward " + i, reward.gameObject)).ToArray();
        GameOver(canvas, money);
        var popup = Obj("Char Unlocked Popup", canvas, typeof(Animator), typeof(AudioSource)).AddComponent<CharUnlockedPopup>();
        popup._charImage = Obj("Char Image", popup.gameObject, typeof(SVGImage)).GetComponent<SVGImage>();
        popup._text = TextObj("Text", popup.gameObject);

        Obj("PlayerManager", null, typeof(AudioSource)).AddComponent<PlayerManager>();
        // The player's line is an EnemyLine flagged _isPlayerLine, with spawn points at x 0.5 and
        // 8. The ball is placed at the first of them, 0.5.
        var playerLine = Obj("Player Line", null, typeof(Animator)).AddComponent<EnemyLine>();
        playerLine._isPlayerLine = true;
        playerLine._spawnPoints = new[] { Point(playerLine.gameObject, 0.5f), Point(playerLine.gameObject, 8f) };
        var ball = Obj("Player", playerLine.gameObject, typeof(Animator), typeof(AudioSource), typeof(CircleCollider2D));
        ball.transform.localPosition = new Vector3(0.5f, 0, 0);
        ball.AddComponent<Player>().time = 1f;

        var wm = Obj("WorldManager", null, typeof(AudioSource)).AddComponent<WorldManager>();
        // Three worlds of 15, 25 and 25 levels, built with the values of Waves and DashesPerWave
        // at this moment.
        wm._worlds = new[] { World(15), World(25), World(25) };
        wm._txtLvlNumber = TextObj("Level Number", canvas);
        wm._lifeQuantity = TextObj("Life", canvas);
        wm._money = money;
        wm._transitionalPanel = transition;
        wm._backgroundFtr = Img("Background Footer", canvas);
        wm._foregroundFtr = Img("Foreground Footer", canvas);
        wm._normalFtr = Img("Normal Footer", canvas);
        wm._header = Img("Header", canvas);
        wm._leftCircle = Img("Left Circle", canvas);
        wm._rightCircle = Img("Right Circle", canvas);
        wm._lastStepsProgress = new[] { Obj("Step 1", canvas, typeof(SVGImage)).GetComponent<SVGImage>(), Obj("Step 2", canvas, typeof(SVGImage)).GetComponent<SVGImage>() };
    }

    static Image Img(string name, GameObject parent) => Obj(name, parent, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

    /// <summary>
    /// An empty child of the line, placed along its x axis; its Transform serves as the spawn
    /// point.
    /// </summary>
    static Transform Point(GameObject line, float x)
    {
        var p = Obj("Spawn Point", line);
        p.transform.localPosition = new Vector3(x, 0, 0);
        return p.transform;
    }

    /// <summary>A world's levels, each of Waves waves of one line with DashesPerWave linear dashes (prefabs).</summary>
    static LevelContainer World(int levels)
    {
        // Each World call makes its own line, dash and wave prefabs. That one wave prefab is then
        // used for every wave of every level in the world.
        var line = Obj("Line", null, typeof(Animator)).AddComponent<EnemyLine>();
        line._spawnPoints = new[] { Point(line.gameObject, -1.5f), Point(line.gameObject, 1.5f) };
        Host.Prefab(line);
        var dash = Obj("Dash", null, typeof(Animator), typeof(BoxCollider2D)).AddComponent<Dash>();
        dash._moveType = DashMovementType.Linear;
        Host.Prefab(dash);
        var wave = Add<Wave>("Wave");
        wave.lines = new List<BrickLine> { new BrickLine { line = line.gameObject, linePosition = new Vector3(2.8f, 3f, 0), _lineType = LineType.Mobile } };
        // One BrickDash per DashesPerWave, with _spawnPoint running 1, 2 and so on. With the
        // default of 1 there is a single dash.
        wave.enemies = Enumerable.Range(1, DashesPerWave).Select(i => new BrickDash { enemy = dash.gameObject, _time = 1f, _spawnPoint = i, _lineIndex = 1 }).ToList();
        wave.cannones = new List<BrickCannon>();
        wave.portals = new List<BrickPortal>();
        Host.Prefab(wave);

        var world = ScriptableObject.CreateInstance<LevelContainer>();
        world._waveContainer = new WaveContainer[levels];
        // Worked example: World(15) with Waves = 2 makes 15 WaveContainers, each holding the same
        // wave prefab twice.
        for (int i = 0; i < levels; i++)
        {
            world._waveContainer[i] = ScriptableObject.CreateInstance<WaveContainer>();
            world._waveContainer[i]._waves = Enumerable.Repeat(wave.gameObject, Waves).ToArray();
        }
        return world;
    }

    /// <summary>The power-up bar: toggle button, the three items with their counts, lockers and locked hints.</summary>
    internal static PowerUp PowerUpBar(GameObject canvas)
    {
        var bar = Obj("PowerUp", canvas, typeof(RectTransform), typeof(Animator), typeof(AudioSource)).AddComponent<PowerUp>();
        GameObject go = bar.gameObject;
        bar._tutorialInfoPanel = TextObj("Tutorial Info", go);
        bar._rewardText = TextObj("Reward Text", go);
        bar._button = Obj("PowerUp Bttn", canvas, typeof(RectTransform), typeof(Button), typeof(SVGImage));
        bar._rightCircle = Obj("Right Circle", canvas);
        // The items, numbers and badge buttons come in threes. Lockers, lock icons, locked info
        // and arrows come in twos and belong only to the second and third items (i + 1).
        bar._powerups = new GameObject[3];
        bar._puNumber = new GameObject[3];
        bar._puBadgesBttn = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            bar._powerups[i] = Obj("Powerup " + (i + 1), go, typeof(RectTransform), typeof(Button), typeof(SVGImage));
            bar._puBadgesBttn[i] = bar._powerups[i].GetComponent<Button>();
            bar._puNumber[i] = Obj("Number", bar._powerups[i], typeof(SVGImage));
            TextObj("Quantity", bar._puNumber[i]);
        }
        bar._powerUpLocker = new GameObject[2];
        bar._infoLockedPUs = new GameObject[2];
        bar._puArrows = new GameObject[2];
        bar._lockIcon = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            bar._powerUpLocker[i] = Obj("Locker", bar._powerups[i + 1]);
            bar._lockIcon[i] = Obj("Lock Icon", bar._powerUpLocker[i], typeof(SVGImage));
            // Lockers and locked info panels start inactive.
            bar._powerUpLocker[i].SetActive(false);
            bar._infoLockedPUs[i] = Obj("Locked Info", go, typeof(RectTransform));
            bar._infoLockedPUs[i].GetComponent<RectTransform>().sizeDelta = new Vector2(5, 100);
            bar._infoLockedPUs[i].SetActive(false);
            bar._puArrows[i] = Obj("Arrow", go, typeof(RectTransform), typeof(Button));
        }
        var shield = Obj("Shield", null, typeof(Animator), typeof(AudioSource), typeof(CircleCollider2D)).AddComponent<Shield>();
        // The shield is registered as a prefab, and the bar keeps its GameObject.
        bar._shieldPref = Host.Prefab(shield).gameObject;
        return bar;
    }

    /// <summary>
    /// Internal so other scene builders can share it: the panel gets its recharge life button with
    /// a Yellow SVG child, the prize text, and win and lost ad banners made by ArcadeScene.Banner.
    /// </summary>
    internal static GameOverPanel GameOver(GameObject canvas, Money money)
    {
        var panel = Obj("GameOver Panel", canvas, typeof(RectTransform), typeof(Animator)).AddComponent<GameOverPanel>();
        panel._money = money;
        panel._rechargeLife = Obj("Recharge Life", panel.gameObject, typeof(RectTransform), typeof(Button));
        Obj("Yellow", panel._rechargeLife, typeof(SVGImage));
        panel._prize = TextObj("Prize", panel.gameObject);
        panel._winAdsBanner = ArcadeScene.Banner("Win Ads", panel.gameObject);
        panel._lostAdsBanner = ArcadeScene.Banner("Lost Ads", panel.gameObject);
        return panel;
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: each one starts as a fresh launch, on a fresh data folder, with every static of the
/// game and of the outside stand-ins as a fresh launch has it, and a reset engine.
/// </summary>
public abstract class GameTest : IDisposable
{
    //Static fields as they were before any game code ran, taken once per test process
    static readonly List<(FieldInfo field, object value)> _pristine = Snapshot();

    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Relaunch(false);
    }

    /// <summary>
    /// A new launch of the game in the same data folder: statics and engine reset, saves kept; the game's server
    /// (the PlayFab stand-in's store) keeps its accounts unless keepServer is false.
    /// </summary>
    protected void Relaunch(bool keepServer = true)
    {
        foreach (var (field, value) in _pristine)
        {
            if (keepServer && field.DeclaringType.FullName == "PlayFab.PlayFabServer") continue;
            field.SetValue(null, Copy(value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
        }
        Host.Reset(DataPath);
    }

    public virtual void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    static List<(FieldInfo, object)> Snapshot()
    {
        string[] engine = { "UnityEngine", "UnityEngine.UI", "UnityEngine.SceneManagement" };
        var types = typeof(GameManager).Assembly.GetTypes()
            .Concat(typeof(Host).Assembly.GetTypes().Where(t => !engine.Contains(t.Namespace)));
        var list = new List<(FieldInfo, object)>();
        foreach (Type t in types)
        {
            if (t.IsGenericTypeDefinition || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                list.Add((f, Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance))));
            }
        }
        return list;
    }

    //Deep copy of a static's value, so that a test changing it leaves the pristine one as it was
    static object Copy(object value, Dictionary<object, object> done)
    {
        if (value == null || value is string || value is Delegate || value is UnityEngine.Object || value is Type || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
        if (done.TryGetValue(value, out object twin)) return twin;
        Type t = value.GetType();
        if (value is Array array)
        {
            var copy = (Array)array.Clone();
            done[value] = copy;
            if (!t.GetElementType().IsPrimitive)
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), done), i);
            return copy;
        }
        object clone = RuntimeHelpers.GetUninitializedObject(t);
        if (!t.IsValueType) done[value] = clone;
        for (Type k = t; k != null; k = k.BaseType)
            foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                f.SetValue(clone, Copy(f.GetValue(value), done));
        return clone;
    }

    // ---- Scene building: what a scene file would hold ----

    /// <summary>A GameObject under a parent (or at the root), with the given components.</summary>
    public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A GameObject holding one component of type T, returned.</summary>
    public static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A UI text object.</summary>
    public static Text TextObj(string name, GameObject parent = null, string text = "")
    {
        var t = Obj(name, parent, typeof(RectTransform)).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>The scene's main camera, with a phone's aspect.</summary>
    public static Camera MainCamera()
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        var cam = go.AddComponent<Camera>();
        cam.aspect = 9f / 16f;
        return cam;
    }

    /// <summary>
    /// The characters' asset: 7 characters, indexes 0-4 of the Adventure (0 the default one), 5-6 of the Arcade.
    /// </summary>
    public static CharacterManager Characters()
    {
        var cm = ScriptableObject.CreateInstance<CharacterManager>();
        cm._characters = new Character[7];
        for (int i = 0; i < 7; i++)
        {
            var c = ScriptableObject.CreateInstance<Character>();
            c._name = (CharacterName)i;
            c.name = c._name.ToString();
            c._charType = i < 5 ? "Adventure" : "Arcade";
            c._color = new Color(i / 7f, 0.5f, 1f - i / 7f, 1f);
            c._foreground = new Sprite();
            c._background = new Sprite();
            c._footerCircle = new Sprite();
            cm._characters[i] = c;
        }
        return cm;
    }

    /// <summary>GameManager as every scene holds it, with the characters asset, and the main camera it reads.</summary>
    public static GameManager GameManagerObject()
    {
        if (Camera.main == null && UnityEngine.Object.FindObjectOfType<Camera>() == null) MainCamera();
        var gm = Add<GameManager>("GameManager");
        gm._characterManager = Characters();
        return gm;
    }

    /// <summary>
    /// The "Splash Screen" scene: camera, GameManager, the splash transition panel and the objects GameManager
    /// finds by name.
    /// </summary>
    public static void SplashScene()
    {
        MainCamera();
        GameManagerObject();
        var panel = Obj("Splash Transition Panel", null, typeof(Animator));
        panel.AddComponent<SplashScreenTransitionPanel>();
        Obj("Play Bttn", null, typeof(RectTransform), typeof(Button));
        var fb = Obj("FB Bttn", null, typeof(RectTransform), typeof(Button));
        TextObj("Text", fb, "Login with");
        Obj("Icon", fb, typeof(RectTransform), typeof(Image));
        Obj("Logo", null, typeof(Animator));
    }

    /// <summary>
    /// Runs frames as the host, firing the splash transition's animation event (Load) once its "Appear"
    /// trigger is set, until another scene is active.
    /// </summary>
    public static string RunSplashUntilNextScene(int maxFrames = 600)
    {
        Host.FramesUntil(() =>
        {
            var panel = UnityEngine.Object.FindObjectOfType<SplashScreenTransitionPanel>();
            if (panel != null && panel.GetComponent<Animator>().ConsumeTrigger("Appear")) panel.Load();
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Splash Screen";
        }, maxFrames);
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }
}

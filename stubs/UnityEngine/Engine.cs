// Stand-in for the Unity engine: the object lists, the player loop (messages, coroutines, Invoke, deferred
// Destroy, scene loads) and the host-only entry points (Host). Plain: no rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: launch, frames, focus, prefabs.</summary>
    public static class Host
    {
        public static Action<string> SceneBuilder { get; set; }

        public static void Reset(string persistentDataPath)
        {
            Engine.Reset();
            SceneBuilder = null;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Screen.Reset();
            Application.Reset(persistentDataPath);
        }

        public static void Launch(string scene)
        {
            Engine.ActiveScene = scene;
            Engine.BuildScene(scene);
            Focus(true);
        }

        public static void Frame(int n = 1) { for (int i = 0; i < n; i++) Engine.Frame(); }

        public static bool FramesUntil(Func<bool> condition, int maxFrames = 5000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Engine.Frame(); }
            return condition();
        }

        public static void AwakePending() => Engine.AwakePending();
        public static void Focus(bool focus) => Engine.SendToActive("OnApplicationFocus", focus);
        public static void Quit() => Engine.SendToActive("OnApplicationQuit");

        /// <summary>Marks obj's GameObject tree as a prefab asset: outside every scene, never awakened or found.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) foreach (GameObject g in Engine.Tree(go, true)) g._prefab = true;
            return obj;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_pending = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_delayed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static string ActiveScene = "";
        static string s_sceneToLoad;
        static int s_depth, s_fixedSteps;
        static bool s_building;
        static double s_fixedAcc;

        // Game code running (a message, a coroutine step) and no scene being built by the host: new objects awake at once.
        static bool Immediate => s_depth > 0 && !s_building;

        class InvokeEntry { public MonoBehaviour Owner; public string Name; public double Due; public int Frame; }

        internal static void Reset()
        {
            foreach (GameObject g in Objects) { g._destroyed = true; foreach (Component c in g._components) c._destroyed = true; }
            foreach (Coroutine c in s_coroutines) c._done = true;
            Objects.Clear(); Behaviours.Clear(); s_pending.Clear(); s_coroutines.Clear(); s_invokes.Clear();
            s_destroyQueue.Clear(); s_delayed.Clear();
            ActiveScene = ""; s_sceneToLoad = null;
            s_depth = 0; s_fixedSteps = 0; s_building = false; s_fixedAcc = 0;
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void Attach(GameObject go, Component c)
        {
            c._go = go;
            go._components.Add(c);
            if (c is MonoBehaviour mb) Behaviours.Add(mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) ReplaceTransform(go);
                return go.transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is MonoBehaviour mb && !go._prefab)
            {
                if (!Immediate) s_pending.Add(mb);
                else if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            RectTransform r = new RectTransform { _lp = old._lp, _lr = old._lr, _ls = old._ls, _parent = old._parent, _go = go };
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = r;
            foreach (Transform ch in old._children) { ch._parent = r; r._children.Add(ch); }
            go._components[0] = r;
            old._destroyed = true;
        }

        // ---------- lifecycle ----------

        // Awake if never awoken, then OnEnable if enabled (only for an object active in the hierarchy).
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.Alive || mb._go._prefab || !mb._go.activeInHierarchy) return;
            if (!mb._awoken) { mb._awoken = true; CallMessage(mb, "Awake"); }
            if (mb.Alive && mb._enabled && !mb._onEnabled && mb._go.activeInHierarchy) { mb._onEnabled = true; CallMessage(mb, "OnEnable"); }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb._onEnabled) { mb._onEnabled = false; CallMessage(mb, "OnDisable"); }
        }

        internal static void AwakePending()
        {
            while (s_pending.Count > 0)
            {
                MonoBehaviour[] list = s_pending.ToArray();
                s_pending.Clear();
                foreach (MonoBehaviour mb in list) Wake(mb);
            }
        }

        internal static void BuildScene(string scene)
        {
            s_building = true;
            try { Host.SceneBuilder?.Invoke(scene); }
            finally { s_building = false; }
            AwakePending();
        }

        // The objects of a tree, this one first; with all=false only those active below go.
        internal static List<GameObject> Tree(GameObject go, bool all)
        {
            List<GameObject> r = new List<GameObject>();
            void Walk(Transform t) { r.Add(t.gameObject); foreach (Transform c in t._children) if (all || c.gameObject._activeSelf) Walk(c); }
            Walk(go.transform);
            return r;
        }

        static List<MonoBehaviour> BehavioursOf(List<GameObject> tree)
        {
            List<MonoBehaviour> r = new List<MonoBehaviour>();
            foreach (GameObject g in tree) foreach (Component c in g._components) if (c is MonoBehaviour mb) r.Add(mb);
            return r;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go._prefab) return;
            List<MonoBehaviour> mbs = BehavioursOf(Tree(go, false));
            if (nowActive)
            {
                foreach (MonoBehaviour mb in mbs)
                    if (s_building) s_pending.Add(mb); else Wake(mb);
            }
            else
            {
                foreach (MonoBehaviour mb in mbs) StopCoroutines(mb, c => true);
                foreach (MonoBehaviour mb in mbs) Disable(mb);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb._awoken || mb._go == null || mb._go._prefab || !mb._go.activeInHierarchy) return;
            if (mb._enabled && !mb._onEnabled) { mb._onEnabled = true; CallMessage(mb, "OnEnable"); }
            else if (!mb._enabled) Disable(mb);
        }

        internal static void SendToActive(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
                if (mb.Alive && mb._awoken && !mb._go._prefab && mb._go.activeInHierarchy) CallMessage(mb, message, args);
        }

        // ---------- the frame ----------

        internal static void Frame()
        {
            try
            {
                if (s_sceneToLoad != null) DoLoadScene(s_sceneToLoad);
                Time.BeginFrame();
                AwakePending();
                foreach (MonoBehaviour mb in Behaviours.ToArray())
                    if (mb.Alive && mb._awoken && !mb._started && mb._enabled && !mb._go._prefab && mb._go.activeInHierarchy && !Dying(mb))
                    {
                        mb._started = true;
                        if (CallMessage(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
                    }
                if (Time.fixedDeltaTime > 0)
                {
                    s_fixedAcc += Time.deltaTime;
                    while (s_fixedAcc + 1e-6 >= Time.fixedDeltaTime)
                    {
                        s_fixedAcc -= Time.fixedDeltaTime;
                        Time.s_inFixed = true;
                        try
                        {
                            RunPass("FixedUpdate");
                            s_fixedSteps++;
                            foreach (Coroutine c in s_coroutines.ToArray())
                                if (!c._done && c._kind == Coroutine.Kind.Fixed && c._fixedStep < s_fixedSteps) Step(c);
                        }
                        finally { Time.s_inFixed = false; }
                    }
                }
                RunPass("Update");
                foreach (Coroutine c in s_coroutines.ToArray()) if (!c._done && Ready(c)) Step(c);
                RunInvokes();
                RunPass("LateUpdate");
                for (int i = 0; i < s_delayed.Count; i++)
                    if (Time.s_time + 1e-6 >= s_delayed[i].Value) { Object o = s_delayed[i].Key; s_delayed.RemoveAt(i--); Destroy(o, 0f); }
                ProcessDestroys();
                if (s_sceneToLoad != null) DoLoadScene(s_sceneToLoad);
            }
            finally
            {
                Input.EndFrame();
            }
        }

        static bool Dying(MonoBehaviour mb)
        {
            if (mb._dying) return true;
            for (Transform t = mb.transform; t != null; t = t._parent) if (t.gameObject._dying) return true;
            return false;
        }

        static void RunPass(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
                if (mb.Alive && mb._started && mb._enabled && !mb._go._prefab && mb._go.activeInHierarchy) CallMessage(mb, message);
        }

        // ---------- messages by name ----------

        static MethodInfo[] Methods(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo[] r)) return r;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return s_methods[(type, name)] = list.ToArray();
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            s_depth++;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            finally { s_depth--; }
        }

        // A Unity message: the method with this name and as many parameters as given, if the object has one.
        internal static object CallMessage(object target, string name, params object[] args)
        {
            foreach (MethodInfo m in Methods(target.GetType(), name))
                if (m.GetParameters().Length == args.Length) return Call(target, m, args.Length == 0 ? null : args);
            return null;
        }

        // A method called by name with an optional argument (SendMessage, StartCoroutine(string), Invoke).
        internal static object CallByName(MonoBehaviour mb, string name, object arg, bool allowArg, out bool found)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            MethodInfo pick = null;
            foreach (MethodInfo m in ms) if (m.GetParameters().Length == (arg != null && allowArg ? 1 : 0)) { pick = m; break; }
            if (pick == null && allowArg) foreach (MethodInfo m in ms) { pick = m; break; }
            found = pick != null;
            if (pick == null) return null;
            ParameterInfo[] ps = pick.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object a = arg;
                if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                args = new[] { a };
            }
            return Call(mb, pick, args);
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool got = false;
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.Alive) continue;
                object r = CallByName(mb, name, value, true, out bool found);
                got |= found;
                if (r is IEnumerator e) StartCoroutine(mb, e, name);
            }
            return got;
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.Alive || !mb._go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { _owner = mb, _routine = routine, _method = method };
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            s_depth++;
            try { more = c._routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            finally { s_depth--; }
            if (c._done) return;
            if (!more)
            {
                c._done = true;
                s_coroutines.Remove(c);
                // a coroutine waiting on this one goes on at once, as in Unity
                if (c._waiter != null && !c._waiter._done && c._waiter._kind == Coroutine.Kind.Child && c._waiter._child == c) Step(c._waiter);
                return;
            }
            object y = c._routine.Current;
            c._frame = Time.frameCount;
            c._kind = Coroutine.Kind.NextFrame;
            switch (y)
            {
                case WaitForSeconds w: c._kind = Coroutine.Kind.Seconds; c._until = Time.s_time + w.m_Seconds; break;
                case WaitForFixedUpdate _: c._kind = Coroutine.Kind.Fixed; c._fixedStep = s_fixedSteps; break;
                case Coroutine child: if (!child._done) { c._kind = Coroutine.Kind.Child; c._child = child; child._waiter = c; } break;
                case IEnumerator e:
                    Coroutine nested = StartCoroutine(c._owner, e, null);
                    if (nested != null && !nested._done) { c._kind = Coroutine.Kind.Child; c._child = nested; nested._waiter = c; }
                    break;
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c._kind)
            {
                case Coroutine.Kind.NextFrame: return Time.frameCount > c._frame;
                case Coroutine.Kind.Seconds: return Time.frameCount > c._frame && Time.s_time + 1e-6 >= c._until;
                case Coroutine.Kind.Child: return c._child._done;
                default: return false;
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_coroutines) if (c._owner == (object)mb && which(c)) c._done = true;
            s_coroutines.RemoveAll(c => c._done);
        }

        // ---------- Invoke ----------

        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
            => s_invokes.Add(new InvokeEntry { Owner = mb, Name = name, Due = Time.s_time + time, Frame = Time.frameCount });

        internal static void CancelInvoke(MonoBehaviour mb, string name) => s_invokes.RemoveAll(e => e.Owner == (object)mb && (name == null || e.Name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) => s_invokes.Exists(e => e.Owner == (object)mb && (name == null || e.Name == name));

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e)) continue;
                if (!e.Owner.Alive) { s_invokes.Remove(e); continue; }
                if (Time.frameCount <= e.Frame || Time.s_time + 1e-6 < e.Due) continue;
                s_invokes.Remove(e);
                CallByName(e.Owner, e.Name, null, false, out bool found);
                if (!found) Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
            }
        }

        // ---------- Destroy ----------

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj._destroyed) return;
            GameObject owner = obj as GameObject ?? (obj as Component)?._go;
            if (owner != null && owner._prefab) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (t > 0) { s_delayed.Add(new KeyValuePair<Object, double>(obj, Time.s_time + t)); return; }
            obj._dying = true;
            if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            bool any = s_destroyQueue.Count > 0;
            while (s_destroyQueue.Count > 0)
            {
                Object o = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (any) { Objects.RemoveAll(g => g._destroyed); Behaviours.RemoveAll(b => !b.Alive); }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj._destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go, true);
                List<MonoBehaviour> mbs = BehavioursOf(tree);
                foreach (MonoBehaviour mb in mbs) StopCoroutines(mb, c => true);
                foreach (MonoBehaviour mb in mbs) Disable(mb);
                foreach (MonoBehaviour mb in mbs) if (mb._awoken && !mb._destroyed) CallMessage(mb, "OnDestroy");
                go.transform._parent?._children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g._destroyed = true;
                    foreach (Component c in g._components) c._destroyed = true;
                }
                foreach (MonoBehaviour mb in mbs) CancelInvoke(mb, null);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    Disable(mb);
                    if (mb._awoken) CallMessage(mb, "OnDestroy");
                    CancelInvoke(mb, null);
                }
                c._destroyed = true;
                c._go?._components.Remove(c);
            }
            else
            {
                CallMessage(obj, "OnDisable");
                CallMessage(obj, "OnDestroy");
                obj._destroyed = true;
            }
        }

        // ---------- scenes ----------

        // As in Unity, the load takes effect after the calling code: at the end of the frame, or at the start of the next
        // one when the host called it between frames.
        internal static void LoadScene(string name) => s_sceneToLoad = name;

        static void DoLoadScene(string name)
        {
            s_sceneToLoad = null;
            foreach (GameObject g in Objects.ToArray())
                if (!g._destroyed && !g._prefab && g.transform._parent == null && !g._ddol) Destroy(g, 0f);
            ProcessDestroys();
            ActiveScene = name;
            BuildScene(name);
        }

        // ---------- finding ----------

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject g in Objects.ToArray())
                if (!g._destroyed && !g._prefab && g.activeInHierarchy) yield return g;
        }

        internal static Object[] FindAll(Type type, bool firstOnly)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject g in LiveObjects())
            {
                if (type.IsInstanceOfType(g)) r.Add(g);
                else foreach (Component c in g._components) if (type.IsInstanceOfType(c) && !c._destroyed) r.Add(c);
                if (firstOnly && r.Count > 0) break;
            }
            return r.ToArray();
        }

        internal static GameObject FindGameObject(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject g in LiveObjects())
            {
                if (g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t._parent; ok = t != null && t.gameObject.name == parts[i]; }
                if (ok && (!rooted || t._parent == null)) return g;
            }
            return null;
        }

        // ---------- Instantiate ----------

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Clone.CopyFields(original, copy, new Dictionary<object, object>(), 0);
                copy._name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = Clone.Tree(src, map);
            root._name = src.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null) rt.SetParent(parent, worldStays);
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
            List<MonoBehaviour> mbs = BehavioursOf(Tree(root, true));
            if (Immediate) { if (root.activeInHierarchy) foreach (MonoBehaviour mb in BehavioursOf(Tree(root, false))) Wake(mb); }
            else s_pending.AddRange(mbs);
            return original is GameObject ? root : (Object)map[original];
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Kind { NextFrame, Seconds, Fixed, Child }
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal string _method;
        internal bool _done;
        internal Kind _kind;
        internal int _frame, _fixedStep;
        internal double _until;
        internal Coroutine _child, _waiter;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        internal static double s_time;
        internal static bool s_inFixed;
        static float s_delta = 0.02f;

        /// <summary>Host: the unscaled length of one frame in seconds.</summary>
        public static float frameLength { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => s_inFixed ? fixedDeltaTime : s_delta;
        /// <summary>
        /// Inside FixedUpdate this still returns the frame's time. Unity there returns
        /// Time.fixedTime.
        /// </summary>
        public static float time => (float)s_time;
        public static int frameCount { get; private set; }

        /// <summary>
        /// Each frame advances time by the fixed step frameLength times timeScale. Unity instead
        /// measures the real time that passed since the last frame.
        /// </summary>
        internal static void BeginFrame()
        {
            frameCount++;
            s_delta = frameLength * timeScale;
            s_time += s_delta;
        }

        internal static void Reset()
        {
            s_time = 0; s_inFixed = false; frameCount = 0;
            frameLength = 0.02f; timeScale = 1f; fixedDeltaTime = 0.02f;
            s_delta = 0.02f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name => _name ?? "";
        public bool IsValid() => !string.IsNullOrEmpty(_name);
        /// <summary>
        /// Here a scene counts as loaded whenever it has a name. In Unity a valid scene can still
        /// be unloaded or still loading.
        /// </summary>
        public bool isLoaded => IsValid();
        /// <summary>
        /// Scenes compare equal here when their names match. Unity compares scene handles, so two
        /// loaded copies of the same scene are different scenes there.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name.GetHashCode();
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        /// <summary>From game code during a frame: done at the end of that frame; from the host: done at once.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
    }
}

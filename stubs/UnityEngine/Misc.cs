// Stand-in for the Unity engine: attributes, Debug, Input, Screen, Camera, Application, SystemInfo, RemoteSettings
// (UnityEngine). Input, Screen and Camera.aspect are set by the host; Quit and OpenURL are only recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    /// <summary>Input the host gives for the next frame (PressKey, Click, SetTouches); cleared when that frame ends.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly bool[] s_mouseDown = new bool[3];
        static Touch[] s_touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }

        public static void PressKey(KeyCode k) => s_down.Add(k);
        public static void Click(Vector3 position) { mousePosition = position; s_mouseDown[0] = true; }
        public static void SetTouches(params Touch[] touches) => s_touches = touches ?? new Touch[0];

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKey(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool anyKeyDown => s_down.Count > 0 || s_mouseDown[0];
        public static bool anyKey => anyKeyDown;
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_mouseDown[button];
        public static bool GetMouseButton(int button) => GetMouseButtonDown(button);
        public static bool GetMouseButtonUp(int button) => false;
        public static int touchCount => s_touches.Length;
        public static Touch GetTouch(int index) => s_touches[index];
        public static Touch[] touches => (Touch[])s_touches.Clone();

        internal static void EndFrame() { s_down.Clear(); Array.Clear(s_mouseDown, 0, 3); s_touches = new Touch[0]; }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 420f;
        public static int sleepTimeout { get; set; }
        internal static void Reset() { width = 1080; height = 1920; dpi = 420f; sleepTimeout = 0; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public class Camera : Behaviour
    {
        [SerializeField] bool _aspectSet;
        [SerializeField] float _aspect;
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;

        /// <summary>The screen's width over height unless the host set it.</summary>
        public float aspect { get => _aspectSet ? _aspect : Screen.width / (float)Screen.height; set { _aspect = value; _aspectSet = true; } }
        public void ResetAspect() => _aspectSet = false;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.LiveObjects())
                    if (g.CompareTag("MainCamera")) foreach (Component c in g._components) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string s_path;
        public static int quitCalls;
        public static readonly List<string> openedURLs = new List<string>();
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static string version { get; set; } = "1.0";

        /// <summary>A folder setting; by default a folder under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_path == null) { s_path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent"); Directory.CreateDirectory(s_path); }
                return s_path;
            }
            set { s_path = value; if (value != null) Directory.CreateDirectory(value); }
        }

        public static void Quit() => quitCalls++;
        public static void OpenURL(string url) => openedURLs.Add(url);

        internal static void Reset(string path)
        {
            quitCalls = 0;
            openedURLs.Clear();
            targetFrameRate = -1;
            persistentDataPath = path;
        }
    }

    public static class SystemInfo
    {
        static string s_id;
        /// <summary>Stable for this machine: a hash of /etc/machine-id (or the machine name).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_id != null) return s_id;
                string seed = Environment.MachineName;
                try { if (File.Exists("/etc/machine-id")) seed = File.ReadAllText("/etc/machine-id").Trim() + seed; } catch (IOException) { }
                s_id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
                return s_id;
            }
        }
        public static string deviceModel
        {
            get
            {
                try { if (File.Exists("/sys/class/dmi/id/product_name")) { string m = File.ReadAllText("/sys/class/dmi/id/product_name").Trim(); if (m.Length > 0) return m; } }
                catch (Exception) { }
                return RuntimeInformation.OSArchitecture + " " + Environment.MachineName;
            }
        }
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int processorCount => Environment.ProcessorCount;
    }

    /// <summary>No remote configuration here: every value is its default.</summary>
    public static class RemoteSettings
    {
        public static int GetInt(string key) => 0;
        public static int GetInt(string key, int defaultValue) => defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => defaultValue;
        public static string GetString(string key, string defaultValue = "") => defaultValue;
    }
}

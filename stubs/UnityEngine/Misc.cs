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
    /// <summary>
    /// Wait, no line needs this: skip
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input the host gives for the next frame (PressKey, Click, SetTouches); cleared when that frame ends.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static bool s_click;
        static Touch[] s_touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }

        public static void PressKey(KeyCode k) => s_down.Add(k);
        public static void Click(Vector3 position) { mousePosition = position; s_click = true; }
        public static void SetTouches(params Touch[] touches) => s_touches = touches ?? new Touch[0];

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKey(KeyCode key) => s_down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && s_click;
        public static int touchCount => s_touches.Length;
        public static Touch GetTouch(int index) => s_touches[index];

        internal static void EndFrame() { s_down.Clear(); s_click = false; s_touches = new Touch[0]; }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        internal static void Reset() { width = 1080; height = 1920; }
    }

    public class Camera : Behaviour
    {
        [SerializeField] bool _aspectSet;
        [SerializeField] float _aspect;

        /// <summary>The screen's width over height unless the host set it.</summary>
        public float aspect { get => _aspectSet ? _aspect : Screen.width / (float)Screen.height; set { _aspect = value; _aspectSet = true; } }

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

    public static class Application
    {
        static string s_path;
        public static int quitCalls;
        public static readonly List<string> openedURLs = new List<string>();
        public static int targetFrameRate { get; set; } = -1;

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
    }

    /// <summary>No remote configuration here: every value is its default.</summary>
    public static class RemoteSettings
    {
        public static int GetInt(string key, int defaultValue) => defaultValue;
    }
}

// Stand-in for Unity (not Unity): Time, Input (fed by the host), Debug, Application, Cursor,
// SceneManager and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, BackQuote, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5,
        Alpha6, Alpha7, Alpha8, Alpha9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, Mouse0, Mouse1, Mouse2
    }

    /// <summary>Keys, pointer and wheel as the host feeds them: GetKeyDown/Up hold only in the frame of the change.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        internal static void Clear() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
        internal static void EndFrame() { down.Clear(); up.Clear(); mouseScrollDelta = Vector2.zero; }

        /// <summary>
        /// Only space, escape, single digits and enum names (case ignored) are known, so Unity key
        /// names with a space, such as "left shift", throw here.
        /// </summary>
        public static KeyCode ParseKey(string name)
        {
            if (name == "space") return KeyCode.Space;
            if (name == "escape") return KeyCode.Escape;
            if (name.Length == 1 && char.IsDigit(name[0])) return (KeyCode)Enum.Parse(typeof(KeyCode), "Alpha" + name);
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(ParseKey(name));
        public static bool GetKeyDown(string name) => GetKeyDown(ParseKey(name));
        public static bool GetKeyUp(string name) => GetKeyUp(ParseKey(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        /// <summary>Raw -1..1; only the axes that Unity sets up by default are known.</summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }
        static float Axis(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1f : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
    }

    public static class Application
    {
        public static event Action Quitting;
        /// <summary>PERSISTENT_DATA_PATH, else a folder beside the working directory (../persistent-data); created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.GetFullPath(Path.Combine("..", "persistent-data"));
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Only raises Quitting and the process keeps running, unlike a built Unity player, which
        /// closes on Quit.
        /// </summary>
        public static void Quit() => Quitting?.Invoke();
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}

// Namespaces that src/ names but takes nothing from (a namespace exists only with a type in it).
namespace UnityEngine.U2D { internal static class Empty { } }
namespace UnityEngine.Events { internal static class Empty { } }
namespace UnityEngine.Serialization { internal static class Empty { } }
namespace Unity { internal static class Empty { } }

// Stand-in for UnityEngine.Input and KeyCode: keys, mouse and axes are fed by the program's start, frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key state is built from queued presses and releases, which BeginFrame turns into held, down
    /// and up sets, so GetKeyDown and GetKeyUp last one frame.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50,
        C = 99, E = 101, F = 102, G = 103, I = 105, M = 109, Q = 113, R = 114, V = 118, X = 120,
        KeypadEnter = 271, UpArrow = 273, Home = 278, LeftShift = 304,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> pending = new List<(KeyCode, bool)>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void Queue(KeyCode key, bool press) => pending.Add((key, press));
        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var (key, press) in pending)
            {
                if (press) { if (held.Add(key)) down.Add(key); }
                else if (held.Remove(key)) up.Add(key);
            }
            pending.Clear();
        }
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); pending.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        /// <summary>
        /// An axis that was never set gives 0 in this stub, while Unity throws ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }
}

// Stand-in for UnityEngine's Input and KeyCode (the engine is not available here): there is no input device, so
// nothing is pressed unless the host presses it with the Set... methods; what the host sets is seen from the next
// frame on, and the Down/Up queries compare it with the frame before.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        F11 = 292,
        F12 = 293,
        CapsLock = 301,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        RightCommand = 309,
        LeftCommand = 310,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }

    /// <summary>A finger on a touch screen (none is ever down here).</summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        // what the host has set (read at the start of each frame)
        static readonly HashSet<KeyCode> s_hostKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> s_hostButtons = new HashSet<string>();
        static readonly Dictionary<string, float> s_hostAxes = new Dictionary<string, float>();
        static Vector3 s_hostMousePosition;
        static Vector2 s_hostScrollDelta;

        // this frame and the one before
        static HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_prevKeys = new HashSet<KeyCode>();
        static HashSet<string> s_buttons = new HashSet<string>(), s_prevButtons = new HashSet<string>();
        static Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Vector3 s_mousePosition, s_prevMousePosition;
        static Vector2 s_scrollDelta;

        // ---- host side ----

        public static void SetKey(KeyCode key, bool pressed)
        {
            lock (s_hostKeys) { if (pressed) s_hostKeys.Add(key); else s_hostKeys.Remove(key); }
        }

        /// <summary>Mouse button 0 (left), 1 (right), 2 (middle).</summary>
        public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);

        public static void SetButton(string buttonName, bool pressed)
        {
            lock (s_hostKeys) { if (pressed) s_hostButtons.Add(buttonName); else s_hostButtons.Remove(buttonName); }
        }

        /// <summary>Fixes a virtual axis at a value; null returns it to what the keys and the mouse give.</summary>
        public static void SetAxis(string axisName, float? value)
        {
            lock (s_hostKeys) { if (value.HasValue) s_hostAxes[axisName] = value.Value; else s_hostAxes.Remove(axisName); }
        }

        public static void SetMousePosition(Vector3 position) { lock (s_hostKeys) s_hostMousePosition = position; }

        /// <summary>Scroll amount reported for the next frame only.</summary>
        public static void SetMouseScrollDelta(Vector2 delta) { lock (s_hostKeys) s_hostScrollDelta = delta; }

        internal static void BeginFrame()
        {
            lock (s_hostKeys)
            {
                (s_prevKeys, s_keys) = (s_keys, s_prevKeys);
                s_keys.Clear();
                s_keys.UnionWith(s_hostKeys);
                (s_prevButtons, s_buttons) = (s_buttons, s_prevButtons);
                s_buttons.Clear();
                s_buttons.UnionWith(s_hostButtons);
                s_axes = new Dictionary<string, float>(s_hostAxes);
                s_prevMousePosition = s_mousePosition;
                s_mousePosition = s_hostMousePosition;
                s_scrollDelta = s_hostScrollDelta;
                s_hostScrollDelta = Vector2.zero;
            }
        }

        internal static void ResetAll()
        {
            lock (s_hostKeys)
            {
                s_hostKeys.Clear(); s_hostButtons.Clear(); s_hostAxes.Clear();
                s_keys.Clear(); s_prevKeys.Clear(); s_buttons.Clear(); s_prevButtons.Clear(); s_axes.Clear();
                s_hostMousePosition = s_mousePosition = s_prevMousePosition = Vector3.zero;
                s_hostScrollDelta = s_scrollDelta = Vector2.zero;
            }
        }

        // ---- script side ----

        public static bool GetKey(KeyCode key) => s_keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key) && !s_prevKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_keys.Contains(key) && s_prevKeys.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static bool GetButton(string buttonName) => s_buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => s_buttons.Contains(buttonName) && !s_prevButtons.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !s_buttons.Contains(buttonName) && s_prevButtons.Contains(buttonName);

        public static Vector3 mousePosition => s_mousePosition;

        /// <summary>There is no touch screen here, so no finger is ever down.</summary>
        public static int touchCount => 0;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds: no touch is down.", nameof(index));
        public static Vector2 mouseScrollDelta => s_scrollDelta;

        /// <summary>The default input axes: Horizontal (A/D, arrows), Vertical (W/S, arrows), Mouse X/Y (mouse movement), Mouse ScrollWheel; no smoothing.</summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            if (s_axes.TryGetValue(axisName, out float value)) return value;
            switch (axisName)
            {
                case "Horizontal":
                    return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
                case "Mouse X":
                    return (s_mousePosition.x - s_prevMousePosition.x) * 0.1f;
                case "Mouse Y":
                    return (s_mousePosition.y - s_prevMousePosition.y) * 0.1f;
                case "Mouse ScrollWheel":
                    return s_scrollDelta.y * 0.1f;
                default:
                    throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }
    }
}

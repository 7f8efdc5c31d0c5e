// Stand-in for UnityEngine.Input, fed by the start's keyboard: the start holds and releases keys
// between frames, and a key counts as down or up in the first frame after the change. There are
// no legacy joysticks; pads come through the Steam Input stand-in. Keyboard axes follow Unity's
// defaults ("Horizontal": left/right arrows and A/D, "Vertical": up/down arrows and W/S), unsmoothed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        /// <summary>
        /// For the start: holds or releases a key from the next frame on. A key released and held
        /// again between two frames is pressed again.
        /// </summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld) held.Add(key);
            else if (held.Remove(key)) released.Add(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in held)
            {
                if (!previous.Contains(k) || released.Contains(k)) down.Add(k);
            }
            released.Clear();
            foreach (KeyCode k in previous)
            {
                if (!held.Contains(k)) up.Add(k);
            }
        }

        internal static void EndFrame()
        {
            previous.Clear();
            previous.UnionWith(held);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetKey(string name) { return KeyFromName(name, out KeyCode k) && GetKey(k); }
        public static bool GetKeyDown(string name) { return KeyFromName(name, out KeyCode k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { return KeyFromName(name, out KeyCode k) && GetKeyUp(k); }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static string[] GetJoystickNames()
        {
            return new string[0];
        }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
                default:
                    return 0f;
            }
        }

        static float Axis(KeyCode a, KeyCode b)
        {
            return held.Contains(a) || held.Contains(b) ? 1f : 0f;
        }

        /// <summary>
        /// Unity's key names: "a".."z", "0".."9", "space", "escape", "tab", "return", "up",
        /// "down", "left", "right". Joystick buttons ("joystick 1 button 0") never match here.
        /// </summary>
        static bool KeyFromName(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') key = (KeyCode)name[0];
            else if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') key = (KeyCode)name[0];
            else
            {
                switch (name)
                {
                    case "space": key = KeyCode.Space; break;
                    case "escape": key = KeyCode.Escape; break;
                    case "tab": key = KeyCode.Tab; break;
                    case "return": key = KeyCode.Return; break;
                    case "up": key = KeyCode.UpArrow; break;
                    case "down": key = KeyCode.DownArrow; break;
                    case "left": key = KeyCode.LeftArrow; break;
                    case "right": key = KeyCode.RightArrow; break;
                }
            }
            return key != KeyCode.None;
        }
    }

    /// <summary>
    /// Unity's key codes, with Unity's numeric values: the scripts cast them to and from int.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}

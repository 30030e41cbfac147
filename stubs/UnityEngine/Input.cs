// Stand-in for the game engine's keyboard input (UnityEngine.Input, KeyCode): keys held this frame
// are set by the host; key names and virtual buttons as the engine has them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The engine's names and numbers for the keys a keyboard sends.</summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        /// <summary>
        /// Only these four buttons exist in this stub until AddButton adds more, and any other name
        /// throws; Unity's default input settings also define Fire1, Fire2, Fire3, Jump and others.
        /// </summary>
        private static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Submit", new[] { KeyCode.Return } },
            { "Cancel", new[] { KeyCode.Escape } },
            { "Horizontal", new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.D } },
            { "Vertical", new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.W, KeyCode.S } },
        };
        private static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
        {
            { "backspace", KeyCode.Backspace }, { "tab", KeyCode.Tab }, { "return", KeyCode.Return },
            { "pause", KeyCode.Pause }, { "escape", KeyCode.Escape }, { "space", KeyCode.Space },
            { "delete", KeyCode.Delete }, { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow },
            { "right", KeyCode.RightArrow }, { "left", KeyCode.LeftArrow },
            { "right shift", KeyCode.RightShift }, { "left shift", KeyCode.LeftShift },
            { "right ctrl", KeyCode.RightControl }, { "left ctrl", KeyCode.LeftControl },
            { "right alt", KeyCode.RightAlt }, { "left alt", KeyCode.LeftAlt },
        };

        public static Vector3 mousePosition;

        /// <summary>The host's: the keys held during the coming frame.</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        /// <summary>The host's: adds a virtual button from the project's input settings.</summary>
        public static void AddButton(string name, params KeyCode[] keys) { buttons[name] = keys; }

        /// <summary>The engine's name of a key ("a", "1", "left shift") as a KeyCode.</summary>
        public static KeyCode ToKeyCode(string name)
        {
            if (names.TryGetValue(name, out var key)) return key;
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
        public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ToKeyCode(name)); }

        public static bool anyKeyDown
        {
            get
            {
                foreach (var k in held) if (!before.Contains(k)) return true;
                return false;
            }
        }

        public static bool GetButtonDown(string name) { return Array.Exists(Button(name), GetKeyDown); }
        public static bool GetButtonUp(string name) { return Array.Exists(Button(name), GetKeyUp); }

        private static KeyCode[] Button(string name)
        {
            if (!buttons.TryGetValue(name, out var keys)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return keys;
        }
    }
}

// Stand-in for Unity's engine: Input and KeyCode, the keyboard as the host presses and releases keys.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keys held, and those pressed since the frame before.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> DownThisFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return Held.Contains(key);
        }

        /// <summary>True during the first frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return DownThisFrame.Contains(key);
        }

        internal static void Press(KeyCode Key)
        {
            if (Held.Add(Key))
            {
                Pressed.Add(Key);
            }
        }

        internal static void Release(KeyCode Key)
        {
            Held.Remove(Key);
        }

        internal static void BeginFrame()
        {
            DownThisFrame.Clear();
            DownThisFrame.UnionWith(Pressed);
            Pressed.Clear();
        }

        internal static void Clear()
        {
            Held.Clear();
            Pressed.Clear();
            DownThisFrame.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }
}

// Stand-in for the Unity engine's keyboard and mouse input, fed by the host. A Down or Up is
// true during the one frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        E,
        F,
        P,
        Q,
    }

    public static class Input
    {
        static HashSet<object> held = new HashSet<object>();
        static HashSet<object> before = new HashSet<object>();

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !before.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return held.Contains(button) && !before.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !held.Contains(button) && before.Contains(button);
        }

        // Host's side: a key or mouse button pressed or released.
        public static void SetKey(KeyCode key, bool pressed)
        {
            Set(key, pressed);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            Set(button, pressed);
        }

        static void Set(object input, bool pressed)
        {
            if (pressed)
            {
                held.Add(input);
            }
            else
            {
                held.Remove(input);
            }
        }

        internal static void EndFrame()
        {
            before = new HashSet<object>(held);
        }

        internal static void Reset()
        {
            held.Clear();
            before.Clear();
        }
    }
}

// Stand-in for Unity's API, written for this project: Input, with the state that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Space,
        Escape,
        A,
        D,
        E,
        S,
        W,
        LeftShift,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttons = new HashSet<int>();

        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static bool GetMouseButton(int button) => buttons.Contains(button);

        public static float GetAxisRaw(string axisName)
        {
            // Every axis but Horizontal reads 0 here; Unity reads each axis, Vertical too, from
            // its input settings.
            if (axisName != "Horizontal")
                return 0f;
            float right = GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f;
            float left = GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f;
            return right - left;
        }

        /// <summary>The host's side: a key goes down or up before the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
                held.Remove(key);
            else if (held.Add(key))
                pressed.Add(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
                buttons.Add(button);
            else
                buttons.Remove(button);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            mouseScrollDelta = Vector2.zero;
        }
    }
}

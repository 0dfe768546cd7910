// Stands in for Unity's UnityEngine.Input: key and mouse state that the start sets (SetKey, SetMouseButton, mousePosition);
// a press or release shows in GetKeyDown / GetKeyUp for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? held.Add(key) : held.Remove(key))
            {
                (pressed ? down : up).Add(key);
            }
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            SetKey(KeyCode.Mouse0 + button, pressed);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            mousePosition = default;
        }
    }
}

// Stands in for Unity's UnityEngine.Input: key state that the start sets (SetKey); a press shows in GetKeyDown for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed)
            {
                held.Remove(key);
            }
            else if (held.Add(key))
            {
                down.Add(key);
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
        }
    }
}

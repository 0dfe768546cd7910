// Stands in for Unity's UnityEngine.Screen: the screen size, a setting (env GAME_SCREEN_WIDTH/HEIGHT, default 1280x720).
using System;

namespace UnityEngine
{
    public sealed class Screen
    {
        static int w = FromEnv("GAME_SCREEN_WIDTH", 1280);
        static int h = FromEnv("GAME_SCREEN_HEIGHT", 720);

        static int FromEnv(string name, int fallback)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(name), out int v) && v > 0 ? v : fallback;
        }

        public static int width { get { return w; } }
        public static int height { get { return h; } }
    }
}

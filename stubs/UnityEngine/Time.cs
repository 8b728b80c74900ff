// Stand-in for Unity's Time (30 frames a second, simulated), Input (the pointer is the mouse, fed by
// Engine.SetPointer; never any touches), Screen (1024 x 768), Application (assets/ as
// streamingAssetsPath) and Debug (lines to Engine.Print; errors counted).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static int s_FrameCount;
        internal static double s_Time;

        public static float timeScale = 1f;
        /// <summary>
        /// A fixed step of timeScale / Engine.FrameRate, whereas Unity measures each real frame.
        /// </summary>
        public static float deltaTime { get { return timeScale / Engine.FrameRate; } }
        public static float time { get { return (float)s_Time; } }
        public static int frameCount { get { return s_FrameCount; } }
    }

    public static class Input
    {
        internal static Vector2 s_Position;
        internal static bool s_Held, s_Down, s_Up;

        public static Vector3 mousePosition
        {
            get { return new Vector3(s_Position.x, s_Position.y, 0); }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Only button 0 is ever fed, so buttons 1 and 2 are always false here, unlike Unity's
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
    }

    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Application
    {
        static string s_Assets;

        // <repo>/assets: the first assets/ folder up from the program's folder (GAME_ASSETS overrides).
        public static string streamingAssetsPath
        {
            get
            {
                if (s_Assets != null)
                    return s_Assets;
                string env = Environment.GetEnvironmentVariable("GAME_ASSETS");
                if (!string.IsNullOrEmpty(env))
                    return s_Assets = env;
                for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "assets")))
                        return s_Assets = Path.Combine(dir.FullName, "assets");
                }
                return s_Assets = Path.Combine(AppContext.BaseDirectory, "assets");
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }
    }

    public static class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Engine.Print(Text(message));
        }

        public static void LogError(object message)
        {
            Engine.ErrorCount++;
            Engine.Print("error: " + Text(message));
        }
    }
}

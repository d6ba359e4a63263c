// Stand-in for the Unity engine: the player's input, screen, logging and settings. There is no device,
// so no button is ever pressed; the console is the log.
using System;

namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return new Vector3(); } }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { Console.WriteLine(text); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        /// <summary>Nothing to draw.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host program stops when it sees it.</summary>
        public static bool quitRequested { get; set; }

        public static void Quit() { quitRequested = true; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemoryLong() { return GC.GetTotalMemory(false); }
    }
}

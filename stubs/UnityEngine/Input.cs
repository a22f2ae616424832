// Stand-in for the Unity engine (not the engine): input, screen and console as the host sets them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Space, Escape }

    /// <summary>
    /// Each frame the host fills Held (key names as KeyCode spells them, button names, "mouse0",
    /// "mouse1"), Axes and mousePosition; Down and Up compare with the frame before.
    /// </summary>
    public static class Input
    {
        public static HashSet<string> Held = new HashSet<string>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        static HashSet<string> before = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }
        public static bool anyKeyDown => Held.Any(name => !before.Contains(name));

        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => Down(buttonName);
        public static bool GetKeyUp(KeyCode key) => Up(key.ToString());
        public static bool GetMouseButtonDown(int button) => Down("mouse" + button);
        public static bool GetMouseButtonUp(int button) => Up("mouse" + button);

        static bool Down(string name) => Held.Contains(name) && !before.Contains(name);
        static bool Up(string name) => !Held.Contains(name) && before.Contains(name);

        internal static void NextFrame() => before = new HashSet<string>(Held);
    }

    public static class Screen
    {
        public static int width = 320;
        public static int height = 240;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

// Stand-in for UnityEngine's Time, Screen, Input (Touch, TouchPhase, KeyCode), Debug, Application and
// SystemLanguage. Engine.Step advances the time; the host sets the screen and each frame's input.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    // There is no time scale: scaled and unscaled/real time are the same clock, advanced by Engine.Step.
    public static class Time
    {
        internal static double now, levelStart;

        public static float time => (float)now;
        public static float unscaledTime => (float)now;
        public static float realtimeSinceStartup => (float)now;
        public static float timeSinceLevelLoad => (float)(now - levelStart);
        // Inside FixedUpdate and the physics callbacks it is fixedDeltaTime.
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 400;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, D = 100, S = 115, U = 117, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftShift = 304, LeftControl = 306
    }

    // The host sets the input of the coming frame: touches stay until it sets others; key and mouse-button
    // downs/ups last one frame (cleared at the end of Engine.Step).
    public static class Input
    {
        private static Touch[] current = new Touch[0];
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonDown = new HashSet<int>(), buttonUp = new HashSet<int>(), buttonHeld = new HashSet<int>();

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonUp.Contains(button);

        public static void SetTouches(params Touch[] touches) => current = touches ?? new Touch[0];

        // GetKeyDown (and GetKey) for the coming frame.
        public static void SetKeyDown(KeyCode key) => down.Add(key);

        // Held: GetKey until released.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
                held.Add(key);
            else
                held.Remove(key);
        }

        // Held until released; GetMouseButtonDown/Up for the frame of the change.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && buttonHeld.Add(button))
                buttonDown.Add(button);
            else if (!pressed && buttonHeld.Remove(button))
                buttonUp.Add(button);
        }

        internal static void EndFrame()
        {
            down.Clear();
            buttonDown.Clear();
            buttonUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            buttonHeld.Clear();
            current = new Touch[0];
            mousePosition = default;
        }
    }

    // Writes to standard output at once.
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }

    public static class Application
    {
        // From the current UI culture's language (Unknown if it has none); the host or tests may set it.
        public static SystemLanguage systemLanguage { get; set; } = Detect();

        private static SystemLanguage Detect()
        {
            CultureInfo c = CultureInfo.CurrentUICulture;
            while (!c.IsNeutralCulture && !c.Equals(CultureInfo.InvariantCulture))
                c = c.Parent;
            return Enum.TryParse(c.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
        }
    }

    // Unity's member names and order (Hugarian is spelt so).
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}

// Stands in for Unity's Time, Input, KeyCode, Screen and SleepTimeout: simulated frames of 1/60 s
// and keys the driver presses for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static double real;
        internal static int frame;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Every frame here lasts exactly 1/60 s times timeScale; Unity measures the real frame
        /// time.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f * timeScale; } }
        public static float time { get { return (float)now; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get { return frame; } }
    }

    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>True during the frame after Engine.PressKey(key).</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}

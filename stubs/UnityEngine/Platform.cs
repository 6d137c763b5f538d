// Stand-in for the Unity engine: time, input, camera, screen, prefs, application and log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>Scaled time since the start, in seconds.</summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Mouse button 0 and the Escape key, as the host sets them for one frame.</summary>
    public static class Input
    {
        internal static bool held, wasHeld, escape;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always zero here, unlike a device with a touch screen; the button argument of the mouse
        /// queries below is also ignored, where Unity uses it to pick the button.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButtonDown(int button) { return held && !wasHeld; }
        public static bool GetMouseButton(int button) { return held; }
        public static bool GetMouseButtonUp(int button) { return !held && wasHeld; }
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 768 by 1024 here, where Unity reports the size of the actual window or screen.
        /// </summary>
        public static int width { get { return 768; } }
        public static int height { get { return 1024; } }
    }

    /// <summary>The one orthographic camera, at the origin and z -10.</summary>
    public sealed class Camera : Component
    {
        public static Camera main { get; } = new Camera();

        public float orthographicSize = 5.12f;

        float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x / Screen.width * 2 - 1) * halfWidth,
                (position.y / Screen.height * 2 - 1) * orthographicSize, position.z - 10);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3((position.x / halfWidth + 1) / 2 * Screen.width,
                (position.y / orthographicSize + 1) / 2 * Screen.height, position.z + 10);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) ? (int)value : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { Console.WriteLine("prefs: saved"); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("url: " + url); }

        /// <summary>Scripts get OnApplicationQuit at the end of the frame, then the host stops.</summary>
        public static void Quit()
        {
            Console.WriteLine("application: quit");
            Host.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application and PlayerPrefs (in memory).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double _time;
        public static float time { get { return (float)_time; } }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float seconds) { deltaTime = seconds; _time += seconds; frameCount++; }
        internal static void Reset() { _time = 0; deltaTime = 0; frameCount = 0; }
    }

    public static class Debug
    {
        public static Action<string> onError;
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message)
        {
            string s = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine("Error: " + s);
            if (onError != null) onError(s);
        }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { LogError(e.ToString()); }
    }

    public static class Application
    {
        public static string lastOpenedURL;
        public static int targetFrameRate = -1;
        /// <summary>
        /// All three paths are the working directory here, whereas in Unity each points to its own
        /// location.
        /// </summary>
        public static string dataPath = Directory.GetCurrentDirectory();
        public static string streamingAssetsPath = Directory.GetCurrentDirectory();
        public static string persistentDataPath = Directory.GetCurrentDirectory();
        /// <summary>
        /// Only records the address, whereas Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, and Save does nothing,
        /// whereas Unity stores them on disk.
        /// </summary>
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return _values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return _values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static void DeleteKey(string key) { _values.Remove(key); }
        public static void DeleteAll() { _values.Clear(); }
        public static void Save() { }
    }
}

// Stand-in for Unity's API, written for this project: Application, Debug, PlayerPrefs and Time.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Log,
        Exception
    }

    public static class Application
    {
        /// <summary>The setting that names the folder for save files; without it, the working folder.</summary>
        public const string DataPathVariable = "SANDBOX_DATA_PATH";

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                return string.IsNullOrEmpty(path) ? Directory.GetCurrentDirectory() : path;
            }
        }

        /// <summary>
        /// This only raises quitting; Unity's player also shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Print(string message, string stackTrace, LogType type)
        {
            Console.WriteLine(message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Print(message?.ToString(), "", LogType.Log);

        public static void LogException(Exception exception)
        {
            Application.Print(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        /// <summary>Draws only in the editor's scene view: nothing to do here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>
        /// Values live only in memory here; Unity's PlayerPrefs keep them on disk.
        /// </summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Each frame lasts a fixed 0.02 s here; Unity measures deltaTime from real frame times.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static double timeAsDouble { get; internal set; }
        public static float time => (float)timeAsDouble;
    }
}

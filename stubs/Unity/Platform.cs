/*
 * Stand-in for the Unity engine's platform classes: Application (data folder from the
 * environment variable PERSISTENT_DATA_PATH), Screen, QualitySettings, Debug (prints), Input
 * (keys pressed by the host for one frame) and GUIUtility (clipboard from CLIPBOARD).
 */
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool quitting;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return !string.IsNullOrEmpty(path) ? path : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".memory-exercises");
            }
        }

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; }

        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static int level { get; private set; }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = Environment.GetEnvironmentVariable("CLIPBOARD") ?? "";
    }
}

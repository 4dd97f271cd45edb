// Stand-in for the Unity engine's services: Time, Screen, Input, Application, Debug and the
// Android bridge (which exists only so that the code compiles: the platform is never Android).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static double time_;
        public static float time { get { return (float)time_; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time_ += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time_ = deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Plain fields anyone can set, unlike Unity's read-only Screen.width and height, which
        /// follow the window.
        /// </summary>
        public static int width = 1024;
        public static int height = 614;
    }

    public enum KeyCode { None, Escape, Home }

    public static class Input
    {
        static HashSet<KeyCode> pressed_ = new HashSet<KeyCode>();

        /// <summary>A driver presses a key; GetKeyDown answers true for it until the frame ends.</summary>
        public static void PressKey(KeyCode key) { pressed_.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return pressed_.Contains(key); }

        internal static void EndFrame() { pressed_.Clear(); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>The folder named by GAME_DATA_PATH, else PersistentData/ beside the binaries.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isQuit;

        /// <summary>
        /// Sets isQuit and sends OnApplicationQuit but leaves the process running, where Unity's
        /// Quit closes the player.
        /// </summary>
        public static void Quit()
        {
            isQuit = true;
            Player.Quit();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Always the type's default, and Call does nothing, unlike Unity, where both reach Java.
        /// </summary>
        public T GetStatic<T>(string fieldName) { return default(T); }

        public void Call(string methodName, params object[] args) { }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}

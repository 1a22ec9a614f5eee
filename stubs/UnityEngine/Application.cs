// Stands in for UnityEngine.Application: platform facts, the data folder and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { English = 10, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string savePath;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isFocused { get; internal set; } = true;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "";
        public static string unityVersion { get { return "stand-in"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        // The folder of saved data: GAME_DATA_PATH when set, else a "GameData" folder under the current directory.
        public static string persistentDataPath
        {
            get
            {
                if (savePath == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    savePath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "GameData") : env;
                    Directory.CreateDirectory(savePath);
                }
                return savePath;
            }
            set { savePath = value; Directory.CreateDirectory(value); }
        }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action lowMemory;
        public static event Action quitting;
        internal static bool RaiseLog(string text, string stackTrace, LogType type)
        {
            if (logMessageReceived == null) return false;
            logMessageReceived(text, stackTrace, type);
            return true;
        }
        internal static void RaiseQuitting() { quitting?.Invoke(); }

        public static void Quit() { EngineLoop.quitRequested = true; }
        public static void Quit(int exitCode) { Quit(); }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}

// Stands in for UnityEngine.Application: platform facts, this machine's network state, the data folder and quitting.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string savePath;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform the player is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // Reachable when this machine has a network interface up other than loopback.
        public static NetworkReachability internetReachability
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "";
        public static int targetFrameRate { get; set; } = -1;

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
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }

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

        /// <summary>
        /// Only sets a flag that the end of the current or next EngineLoop.Step acts on, whereas
        /// Unity closes the player.
        /// </summary>
        public static void Quit() { EngineLoop.quitRequested = true; }
        /// <summary>
        /// Only logs the URL in this stub; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}

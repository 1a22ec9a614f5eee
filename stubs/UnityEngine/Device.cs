// Stands in for UnityEngine.Screen, SystemInfo, QualitySettings and Handheld: a fixed headless device.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Settable in this stub, with a default of 1920 by 1080; Unity's are read-only and give
        /// the real window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        /// <summary>
        /// Fixed values in this stub; Unity reports the real graphics hardware and device model.
        /// </summary>
        public static int graphicsShaderLevel { get { return 50; } }
        public static string deviceModel { get { return "Headless"; } }
    }

    public enum ShadowQuality { Disable, HardOnly, All }
    public enum ShadowResolution { Medium = 1, High, VeryHigh }

    public static class QualitySettings
    {
        static int level;
        public static string[] names { get; } = { "Low", "Medium", "High" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
    }

    public static class Handheld
    {
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }
}

using System.IO;
using UnityEngine;

/// <summary>
/// Device queries.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Free space, in MB, on the drive that holds the game's saved data.
    /// </summary>
    public static long GetDeviceFreeSpace()
    {
        string root = Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath));
        return new DriveInfo(root).AvailableFreeSpace / (1024 * 1024);
    }
}

using UnityEngine;

// Simple wrapper class. Add any other native memory warnings in this class.

public class NativeMemoryWarning
{
    private const int MINIMUM_DISK_SPACE_MB = 25;
    private const string MEMORY_WARNING_BODY_KEY = "NoMemory_PopUp";

    public NativeMemoryWarning()
    {
    }

    public bool HasSufficientDiskSpace()
    {
        // The free space must be strictly greater than 25, in the units Utils.GetDeviceFreeSpace
        // returns. Exactly 25 blocks saving.
        return Utils.GetDeviceFreeSpace() > MINIMUM_DISK_SPACE_MB;
    }

    public void TriggerMemoryPopup()
    {
        GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString(MEMORY_WARNING_BODY_KEY), false, true, null, string.Empty, string.Empty);
    }
}

using System;
using System.Linq;
using TelraTia.LandanoUI.Views.Dialogs;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Helpers the whole game shares: the device class and screen ratio that layouts are chosen by,
/// message boxes, the ads switch and a few string and hierarchy helpers.
/// </summary>
public static class GenericFunctions
{
    private const string INTERACTIVE_OBJECT_SUFFIX = "InteractiveObject";
    private const string DEFAULT_CONFIRM_BUTTON_KEY = "CONFIRM_BUTTON_MSG";

    /// <summary>
    /// Application version checks.
    /// </summary>
    public static class BDHSystem
    {
        /// <summary>
        /// True when this version is one whose update resets the rooms' save files.
        /// </summary>
        public static bool DoesApplicationVersionNeedResetRoomSaveFiles()
        {
            return GameConstants.BDHSystem.APPLICATION_VERSIONS_TO_RESET_ROOM_SAVE_FILES.Any(versions => versions.Contains(Application.version));
        }
    }

    public static GameEnums.eDeviceType DeviceType
    {
        get { return HardwareManager.Instance.IsTablet() ? GameEnums.eDeviceType.IPAD : GameEnums.eDeviceType.IPHONE; }
    }

    /// <summary>
    /// The known ratio nearest to the screen's; a 16:9 screen is iPhone_16_9 on iOS.
    /// </summary>
    public static GameEnums.eScreenRatio ScreenRatio
    {
        get
        {
            float ratio = HardwareManager.Instance.ScreenRatio;
            GameEnums.eScreenRatio[] ratios = { GameEnums.eScreenRatio.iPad_4_3, GameEnums.eScreenRatio.iPhone_3_2, GameEnums.eScreenRatio.ratio_16_10,
                GameEnums.eScreenRatio.ratio_16_9, GameEnums.eScreenRatio.ratio_18_9, GameEnums.eScreenRatio.ratio_18p5_9, GameEnums.eScreenRatio.iPhone_X };
            float[] values = { 4f / 3f, 3f / 2f, 16f / 10f, 16f / 9f, 18f / 9f, 18.5f / 9f, 19.5f / 9f };

            int nearest = 0;
            for (int i = 1; i < values.Length; i++)
            {
                if (Mathf.Abs(values[i] - ratio) < Mathf.Abs(values[nearest] - ratio))
                {
                    nearest = i;
                }
            }

            if (ratios[nearest] == GameEnums.eScreenRatio.ratio_16_9 && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return GameEnums.eScreenRatio.iPhone_16_9;
            }
            return ratios[nearest];
        }
    }

    /// <summary>
    /// Always able to tell; isTablet says whether the screen is a tablet's.
    /// </summary>
    public static bool IsTabletSizedScreen(out bool isTablet)
    {
        isTablet = HardwareManager.Instance.IsTablet();
        return true;
    }

    /// <summary>
    /// Shows a message with its confirm button; onConfirm runs when it is pressed. The dialog has
    /// no cancel button, so a cancel text is only kept for callers that ask for one.
    /// </summary>
    public static void ShowMessageBox(string message, bool hasCancelButton, bool hasConfirmButton, Action onConfirm = null, string cancelButtonText = "", string confirmButtonText = "")
    {
        DialogBuilder dialogBuilder = new DialogBuilder();
        dialogBuilder.IsLocalized = false;
        dialogBuilder.MessageText = message;
        if (hasConfirmButton)
        {
            dialogBuilder.ConfirmButtonText = string.IsNullOrEmpty(confirmButtonText) ? LocalizationManager.Instance.GetLocalizedString(DEFAULT_CONFIRM_BUTTON_KEY) : confirmButtonText;
        }
        if (onConfirm != null)
        {
            dialogBuilder.Confirmed += onConfirm;
        }
        dialogBuilder.ShowDialog();
    }

    public static void TriggerCloseFlowAction()
    {
        if (!FlowManager.IsInstanceNull)
        {
            FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
        }
    }

    /// <summary>
    /// Interstitials are for players who bought nothing, when an ad service is on.
    /// </summary>
    public static bool ShouldShowChartboost()
    {
        return Landano.Advertisements.AdvertisementHelper.IsUsingAdsSDKs(true);
    }

    /// <summary>
    /// Debug unlock of every product. Products are only owned through the store, so this unlocks
    /// nothing and says so.
    /// </summary>
    public static void UnlockAllStoreProducts()
    {
        Debug.LogWarning("GenericFunctions.UnlockAllStoreProducts: products are only unlocked by a purchase from the store.");
    }

    /// <summary>
    /// The item name without its interactive object suffix, e.g. "Top01" for "Top01InteractiveObject".
    /// </summary>
    public static string StripInteractiveObjectFromString(string itemId)
    {
        return string.IsNullOrEmpty(itemId) ? itemId : itemId.Replace(INTERACTIVE_OBJECT_SUFFIX, string.Empty);
    }

    /// <summary>
    /// The object's path from its root, e.g. "House/Floor0/Room/Anchor".
    /// </summary>
    public static string GetTransformParentRootPath(GameObject gameObject)
    {
        string path = gameObject.name;
        for (Transform parent = gameObject.transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.name + "/" + path;
        }
        return path;
    }
}

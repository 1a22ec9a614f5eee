/*
 * Wipes all saved player progress, then brings the player back to the main menu. The base class
 * gets a single action, Reset. Reset clears the data first and then shows a localized popup.
 * Confirming the popup starts a white-screen fade-in. When the fade-in finishes, the handler
 * unsubscribes itself and triggers the main-menu flow action with additive scene loading.
 */
using TelraTia.LandanoUI.Views.Dialogs;
using TelraTia.Settings.Configurations;
using UnityEngine.SceneManagement;

public class RalvovikResetHandler : ResetHandler
{
    private const string MESSAGE_TEXT_KEY = "RESET_ALL_COMPLETE";
    private const string CONFIRM_BUTTON_KEY = "CONFIRM_BUTTON_MSG";

    public RalvovikResetHandler() : base(new System.Action[] { Reset })
    {
    }

    private static void Reset()
    {
        ResetData();
        ShowResetCompletePopup();
    }

    private static void ShowResetCompletePopup()
    {
        DialogBuilder a_DialogBuilder = new DialogBuilder();

        a_DialogBuilder.IsLocalized = true;
        // IsLocalized is set, so these constants are passed as localization keys rather than as
        // displayed text.
        a_DialogBuilder.MessageText = MESSAGE_TEXT_KEY;
        a_DialogBuilder.ConfirmButtonText = CONFIRM_BUTTON_KEY;
        a_DialogBuilder.Confirmed += OnResetPopupClosed;
        a_DialogBuilder.ShowDialog();
    }

    static void OnResetPopupClosed()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnWhiteScreenFadeInDone += OnFadeInDone;
        ApplicationServices.Instance.LoadingScreenService.PlayWhiteScreenFadeIn(false, -1f);
    }

    static void OnFadeInDone()
    {
        // The handler is static and is added again on every confirmation, so removing it here
        // stops later fade-ins from reopening the main menu.
        ApplicationServices.Instance.LoadingScreenService.m_OnWhiteScreenFadeInDone -= OnFadeInDone;
        FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU", null, null, LoadSceneMode.Additive);
    }

    static void ResetData()
    {
        SaveManager.Instance.ClearPlayerPrefs();
        ApplicationServices.Instance.SaveManagerService.DeleteDeviceSaveFiles();
        
        // 3.1 reset character data
        ApplicationServices.Instance.CharactersService.ResetCharacterDatas();

        // 3.2 reset level stickers & medals & pins
        ApplicationServices.Instance.WinnableObjectManagerService.Reset();

        // 3.3 reset audio
        ApplicationServices.Instance.AudioService.Reset();

        // 3.32 reset ftux
        FTUXService.ResetFTUX();

        // reset voice over flags
        for (int i = 0; i < GameConstants.CommonSaveManagerKeys.VOS.VO_SAVE_KEYS.Count; ++i)
        {
            // Every voice-over flag is set back to false so each line can play again.
            SaveManager.Instance.Save<bool>(GameConstants.CommonSaveManagerKeys.VOS.VO_SAVE_KEYS[i], false);
        }

        // reset wish
        SaveManager.Instance.Save<bool>("resetWishDataOnInit", true);

        // reset blackboard draw
        BlackBoardCanvasComponent.ResetSaveData();
        PrintingLaserController.ResetSaveData();
    }
}

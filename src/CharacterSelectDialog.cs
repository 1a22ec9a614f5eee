using TelraTia.UnityIAP.UI;

/// <summary>
/// CharacterSelectDialog. Dialog used when the store display a success or error
/// dialog after the player has purchase a character pack.
/// </summary>
public class CharacterSelectDialog : StoreEventDialog
{
    internal CharacterSelectDialog(string messageTextKey)
    {
        m_ConfirmButtonText = "CONFIRM_BUTTON_MSG";
        m_MessageText = messageTextKey;
    }
}

using TelraTia.LandanoUI.Views.Dialogs;

namespace TelraTia.UnityIAP.UI
{
    /// <summary>A store notification shown as a dialog with a localized message and a confirm button.</summary>
    public class StoreEventDialog : IStoreEventNotification
    {
        protected string m_MessageText;
        protected string m_ConfirmButtonText = "CONFIRM_BUTTON_MSG";
        /// <summary>Whether the dialog is also shown by the Amazon build; this build is not one.</summary>
        protected bool m_DisplayOnAmazon;

        protected StoreEventDialog()
        {
        }

        public StoreEventDialog(string messageTextKey)
        {
            m_MessageText = messageTextKey;
        }

        public bool ShouldBeDisplayed
        {
            get { return ShouldDisplayDialog(); }
        }

        public void Show()
        {
            new DialogBuilder
            {
                IsLocalized = true,
                MessageText = m_MessageText,
                ConfirmButtonText = m_ConfirmButtonText
            }.ShowDialog();
        }

        protected virtual bool ShouldDisplayDialog()
        {
            return !string.IsNullOrEmpty(m_MessageText);
        }
    }
}

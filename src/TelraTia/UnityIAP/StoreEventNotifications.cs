namespace TelraTia.UnityIAP
{
    /// <summary>A message the store shows after one of its events.</summary>
    public interface IStoreEventNotification
    {
        bool ShouldBeDisplayed { get; }

        void Show();
    }

    /// <summary>
    /// The notifications the store shows after its events; a null entry shows nothing, and none
    /// is shown while CanShowNotifications is off.
    /// </summary>
    public static class StoreEventNotifications
    {
        public static bool CanShowNotifications { get; set; } = true;

        public static IStoreEventNotification PurchaseSucceeded { get; set; }

        public static IStoreEventNotification PurchaseSucceededWithCrossPromo { get; set; }

        public static IStoreEventNotification PurchaseFailed { get; set; }

        public static IStoreEventNotification InternetUnreachable { get; set; } = new UI.StoreEventDialog("NO_INTERNET_POPUP_MSG");
    }
}

namespace GardeTro
{
    /// <summary>The player's subscription state; NonSubscribed is the state before any store data.</summary>
    public enum eSubscriptionStatus
    {
        NonSubscribed,
        Subscribed,
        Trial,
        Cancelled,
        Expired,
        Unknown
    }

    /// <summary>Subscription lengths, valued in months.</summary>
    public enum eSubscriptionLength
    {
        Subscription1Month = 1,
        Subscription2Months = 2,
        Subscription3Months = 3,
        Subscription6Months = 6,
        Subscription9Months = 9,
        Subscription12Months = 12
    }
}

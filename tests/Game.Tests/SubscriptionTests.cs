/*
 * Checks the event a status change raises: with the subscription manager warmed up, its private
 * status is forced to Subscribed by reflection. UpdateStatus then moves it to NonSubscribed, and
 * the event data must report both statuses.
 */
using System.Reflection;
using GardeTro;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SubscriptionTests : EngineTest
{
    [Fact]
    public void AStatusChangeReportsTheNewStatusAsCurrentAndTheOldAsPrevious()
    {
        SingletonComponent<SubscriptionManager>.PrewarmInstance();
        EngineLoop.Run(1f / 30f, 3);
        SubscriptionManager manager = SubscriptionManager.Instance;
        typeof(SubscriptionManager).GetField("m_Status", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, eSubscriptionStatus.Subscribed);
        SubscriptionUpdateEventData change = null;
        manager.SubscriptionStatusChanged += data => change = data;

        manager.UpdateStatus();

        Assert.Equal(eSubscriptionStatus.NonSubscribed, change.CurrentStatus);
        Assert.Equal(eSubscriptionStatus.Subscribed, change.PreviousStatus);
    }
}

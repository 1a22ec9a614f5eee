using System;
using GardeTro;
using TelraTia.UnityIAP;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StoreTests : EngineTest
{
    private static void StartStore()
    {
        SingletonComponent<Store>.PrewarmInstance();
        SingletonComponent<SubscriptionManager>.PrewarmInstance();
        for (int i = 0; i < 3; i++)
            EngineLoop.Step(1f / 30f);
    }

    [Fact]
    public void OffersThePacksOfTheConfigurationButNoDisabledSubscriptionOrBundle()
    {
        StartStore();
        BDHPackAvailability.Initialize();

        Assert.True(BDHPackAvailability.IsPackPurchasable("PuppyPack"));
        Assert.True(BDHPackAvailability.IsPackPurchasable("UnlockAll"));
        Assert.False(BDHPackAvailability.IsPackPurchasable("1Month"));
        Assert.False(BDHPackAvailability.IsPackPurchasable("MasterDecoratorBundle"));
        Assert.True(BDHHelper.IsPackUnlocked("DefaultPack"));
        Assert.False(BDHHelper.IsPackUnlocked("PuppyPack"));
        Assert.False(BDHHelper.IsUnlockAllPurchased());
    }

    [Fact]
    public void APurchaseThatEndsUnpaidUnlocksNothing()
    {
        StartStore();
        bool failed = false;
        string unlockedPack = null;
        Action onFailed = () => failed = true;
        Action<string> onUnlocked = pack => unlockedPack = pack;
        StoreEvents.PurchaseFailed += onFailed;
        Singleton<PackHelper>.Instance.RegisterPackPurchased("PuppyPack", onUnlocked);

        SubscriptionManager.Instance.Purchase("PuppyPack");
        SubscriptionManager.Instance.Purchase("1Month");
        for (int i = 0; i < 3; i++)
            EngineLoop.Step(1f / 30f);

        StoreEvents.PurchaseFailed -= onFailed;
        Singleton<PackHelper>.Instance.UnregisterPackPurchased("PuppyPack", onUnlocked);
        Assert.True(failed);
        Assert.Null(unlockedPack);
        Assert.False(StoreUtility.IsAnyProductPurchased());
        Assert.False(BDHHelper.IsPackUnlocked("PuppyPack"));
        Assert.False(SubscriptionManager.Instance.ForceCheckSubscriptionActive());
        Assert.Equal(eSubscriptionStatus.NonSubscribed, SubscriptionManager.Instance.Status);
    }

    [Fact]
    public void TheFirstServedTimerEndsWhenTheStoreFirstServesItsProductsAndNotOnTheNextStart()
    {
        SaveManager.Instance.Remove("IAPTimerRecorded");
        System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();
        Application.LogCallback onLog = (message, stackTrace, type) => log.Add(message);
        Application.logMessageReceived += onLog;

        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        Assert.Single(log, m => m.StartsWith("[Telemetry] Ended Timer.IAPFirstServed"));

        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
            UnityEngine.Object.DestroyImmediate(gameObject);
        log.Clear();
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        Application.logMessageReceived -= onLog;

        Assert.DoesNotContain(log, m => m.Contains("Timer.IAPFirstServed"));
    }

    [Fact]
    public void TheStoresScrollHoldsABoxForEachPackItShows()
    {
        TestScene.LaunchScene();
        BarbieStoreScrollData scrollData = new GameObject("StoreScrollData").AddComponent<BarbieStoreScrollData>();
        TestScene.Fill(scrollData);

        scrollData.Init();

        Assert.Equal(ApplicationServices.Instance.StoreService.GetShownPacksInStore().Count, scrollData.BarbieStoreBoxes.Count);
    }
}

using System;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StorePurchaseTests : EngineTest
{
    [Fact]
    public void PurchaseThroughTheStoreFailsAndLeavesTheProductUnpaid()
    {
        Store store = Store.Instance;
        EngineLoop.Step(0.1f);
        StoreProduct product = store.GetProduct("1Month");
        StoreProduct failed = null;
        bool succeeded = false;
        Action<StoreProduct, ePurchaseFailureReason> onFailed = (p, reason) => failed = p;
        Action<StoreProduct> onSucceeded = p => succeeded = true;
        Store.PurchaseFailed += onFailed;
        Store.PurchaseSucceeded += onSucceeded;

        store.Purchase(product);
        EngineLoop.Step(0.1f);

        Store.PurchaseFailed -= onFailed;
        Store.PurchaseSucceeded -= onSucceeded;
        Assert.True(store.IsInitialized);
        Assert.Same(product, failed);
        Assert.False(succeeded);
        Assert.False(product.IsPurchased);
    }
}

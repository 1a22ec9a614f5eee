/*
 * Tests two contextual-tray behaviours: the private SortItems ordering, invoked through
 * reflection, and the lock recheck a Tray runs when the store reports a successful purchase. The
 * second test builds a one-row scroll holding a single piano holder whose lock sprite starts
 * hidden. It then invokes only the store delegates whose target is that tray.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TelraTia.UnityIAP;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class ContextualTrayTests : EngineTest
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;

    [Fact]
    public void AContextualTrayKeepsLockedItemsInPlaceAndMovesOnlyUnlockedEmptyOnesToTheEnd()
    {
        ContextualTrayScrollItemController controller = new GameObject("Tray").AddComponent<ContextualTrayScrollItemController>();
        // SortItems reads the tray's current data, so a prop tray is placed in the private field
        // first.
        typeof(ContextualTrayScrollItemController).GetField("m_CurrentTrayData", Fields).SetValue(controller, new PropTrayData());
        WinnableObject empty = new WinnableObject("Cheese", false, GameEnums.eWinnableObjectStatus.CONSUMABLE);
        WinnableObject locked = new WinnableObject("Piano", true), lamp = new WinnableObject("DeskLamp", false);
        // The list holds a consumable, a locked item, a null entry and an unlocked item, so one
        // call covers each case.
        List<WinnableObject> items = new List<WinnableObject> { empty, locked, null, lamp };

        typeof(ContextualTrayScrollItemController).GetMethod("SortItems", Fields).Invoke(controller, new object[] { items, null });

        // The locked piano stays first and the lamp follows. The consumable held in the variable
        // empty goes to the end, and the null entry is gone.
        Assert.Equal(new[] { locked, lamp, empty }, items);
    }

    [Fact]
    public void AVisibleTrayRechecksItsLocksWhenAPurchaseSucceeds()
    {
        LaunchScene();
        Tray tray = new GameObject("Tray").AddComponent<Tray>();
        ScrollItemController scroll = tray.gameObject.AddComponent<ScrollItemController>();
        scroll.ScrollData = tray.gameObject.AddComponent<ScrollData>();
        typeof(Tray).GetField("m_ScrollItemController", Fields).SetValue(tray, scroll);
        BDHScrollDataItem row = new GameObject("Row").AddComponent<BDHScrollDataItem>();
        scroll.ScrollData.ComponentList.Add(row);
        ItemDataHolder holder = new GameObject("Piano").AddComponent<ItemDataHolder>();
        holder.RowItemInfo = new BDHScrollDataItem.RowItemInfo { ItemID = "Piano" };
        GameObject lockSprite = new GameObject("Lock");
        typeof(ItemDataHolder).GetField("m_LockSprite", Fields).SetValue(holder, lockSprite.AddComponent<AlriLix>());
        row.ItemDataHolders.Add(holder);
        lockSprite.SetActive(false);

        tray.Initialize();
        // The store raises its purchase-succeeded event: the tray's own handlers are called, other listeners stay out.
        Delegate handlers = (Delegate)typeof(Store).GetField("s_PurchaseSucceeded", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        // The static delegate field is null when nothing has subscribed, and the loop then runs
        // over an empty array.
        foreach (Delegate handler in handlers?.GetInvocationList() ?? new Delegate[0])
            if (handler.Target == (object)tray) handler.DynamicInvoke(new object[] { null });

        // No pack holds the piano, so the recheck shows its lock.
        Assert.True(lockSprite.activeSelf);
    }
}

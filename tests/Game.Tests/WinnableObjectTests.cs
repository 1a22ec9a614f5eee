/*
 * Checks the winnable-object service and its tray icons after launching scene 5. The tests cover
 * gaining, taking out and destroying numbered items, and how a consumable differs. They also cover
 * the zero-quantity badge, the daily-gift flag read by a fresh instance, and icon tinting on
 * unlock.
 */
using UnityEngine;
using Xunit;
using static GameEnums;
using static TestScene;

[Collection("Engine")]
public class WinnableObjectTests : EngineTest
{
    [Fact]
    public void AnItemTakenFromTheTrayComesBackWhenDestroyedUnlessThePlayerUsesUpAConsumable()
    {
        LaunchScene(5);
        WinnableObjectManagerService winnables = ApplicationServices.Instance.WinnableObjectManagerService;

        WinnableObject lamp = winnables.GetWinnableObject("DeskLamp");
        int inTray = lamp.AmountAvailableInTray;
        // Gaining the lamp is expected to unlock it and raise its tray count by exactly one.
        winnables.GainWinnableObject(lamp);
        Assert.False(lamp.IsLocked);
        Assert.Equal(inTray + 1, lamp.AmountAvailableInTray);

        // Requesting the item takes one out of the tray, and destroying it with both flags set
        // puts that one back.
        winnables.RequestNumberedWinnableObject("DeskLamp", true);
        Assert.Equal(inTray, lamp.AmountAvailableInTray);
        winnables.OnNumberedWinnableObjectDestruction("DeskLamp", true, true);
        Assert.Equal(inTray + 1, lamp.AmountAvailableInTray);

        WinnableObject cheese = winnables.GetWinnableObject("Cheese");
        winnables.GainWinnableObject(cheese);
        int cheeseInTray = cheese.AmountAvailableInTray, cheeseMax = cheese.MaxAmountPlayerProgression;
        winnables.RequestNumberedWinnableObject("Cheese", true);
        // The same request and destruction sequence for Cheese does not return the item. The tray
        // count ends one lower and the progression maximum also drops by one.
        winnables.OnNumberedWinnableObjectDestruction("Cheese", true, true);
        Assert.Equal(cheeseInTray - 1, cheese.AmountAvailableInTray);
        Assert.Equal(cheeseMax - 1, cheese.MaxAmountPlayerProgression);
        // A name with no numbered entry still reports as available in the tray.
        Assert.True(winnables.IsObjectAvailableInTray("NotANumberedItem"));
    }

    [Fact]
    public void AUsedUpSeedStaysInItsTrayWithAZeroBadgeAndTheItemAdvertisedAsADailyGiftIsStillSoAfterARestart()
    {
        LaunchScene(5);
        WinnableObjectManagerService winnables = ApplicationServices.Instance.WinnableObjectManagerService;

        WinnableObject seed = winnables.GetWinnableObject("GardenSeed_TOMATO");
        // Forcing the count to zero checks that a seed, which is not hidden at zero quantity,
        // keeps showing its badge with the text "0".
        seed.AmountAvailableInTray = 0;
        ItemDataHolder holder = new GameObject("SeedHolder").AddComponent<ItemDataHolder>();
        Program.Fill(holder, holder.transform, 0);
        holder.TryUpdateItemVisuals(seed);
        Assert.False(seed.HideInTrayIfZeroQuantity);
        Assert.True(holder.NumberedSprite.gameObject.activeSelf);
        Assert.Equal("0", holder.m_NumberText.text);

        WinnableObject lamp = winnables.GetWinnableObject("DeskLamp");
        lamp.IsAdvertisedAsDailyGift = true;
        WinnableObject lampAfterRestart = new WinnableObject("DeskLamp", true, eWinnableObjectStatus.LIMITED);
        lampAfterRestart.Initialize(eTrayType.DECORATIONS);
        // The flag is cleared on the first instance only after the second one has been
        // initialized. The assert therefore shows that the second keeps the value it picked up
        // during initialization.
        lamp.IsAdvertisedAsDailyGift = false;
        Assert.True(lampAfterRestart.IsAdvertisedAsDailyGift);
    }

    [Fact]
    public void AnIconUnlockedInItsTrayLosesTheLockedShadowWhileAColoursIconKeepsItsTint()
    {
        LaunchScene(5);
        ItemDataHolder lampIcon = new GameObject("LampIcon").AddComponent<ItemDataHolder>();
        Program.Fill(lampIcon, lampIcon.transform, 0);
        WinnableObject lamp = new WinnableObject("DeskLamp", true);
        lampIcon.TryUpdateItemVisuals(lamp);
        // The icon is refreshed once while locked and again after unlocking, and the second
        // refresh must restore the white colour.
        lamp.IsLocked = false;
        lampIcon.TryUpdateItemVisuals(lamp);
        Assert.Equal(Color.white, lampIcon.VisualSprite.color);

        ItemDataHolder colourIcon = new GameObject("ColourIcon").AddComponent<ItemDataHolder>();
        Program.Fill(colourIcon, colourIcon.transform, 0);
        colourIcon.VisualSprite.color = Color.red;
        // The red tint set beforehand must survive the visual update for this colour-named object.
        colourIcon.TryUpdateItemVisuals(new WinnableObject("FF0000", false));
        Assert.Equal(Color.red, colourIcon.VisualSprite.color);
    }
}

using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WinnableObjectTests : EngineTest
{
    [Fact]
    public void AnItemTakenFromTheTrayComesBackWhenDestroyedUnlessThePlayerUsesUpAConsumable()
    {
        if (ApplicationServices.IsInstanceNull)
            Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        WinnableObjectManagerService winnables = ApplicationServices.Instance.WinnableObjectManagerService;

        WinnableObject lamp = winnables.GetWinnableObject("DeskLamp");
        int inTray = lamp.AmountAvailableInTray;
        winnables.GainWinnableObject(lamp);
        Assert.False(lamp.IsLocked);
        Assert.Equal(inTray + 1, lamp.AmountAvailableInTray);

        winnables.RequestNumberedWinnableObject("DeskLamp", true);
        Assert.Equal(inTray, lamp.AmountAvailableInTray);
        winnables.OnNumberedWinnableObjectDestruction("DeskLamp", true, true);
        Assert.Equal(inTray + 1, lamp.AmountAvailableInTray);

        WinnableObject cheese = winnables.GetWinnableObject("Cheese");
        winnables.GainWinnableObject(cheese);
        int cheeseInTray = cheese.AmountAvailableInTray, cheeseMax = cheese.MaxAmountPlayerProgression;
        winnables.RequestNumberedWinnableObject("Cheese", true);
        winnables.OnNumberedWinnableObjectDestruction("Cheese", true, true);
        Assert.Equal(cheeseInTray - 1, cheese.AmountAvailableInTray);
        Assert.Equal(cheeseMax - 1, cheese.MaxAmountPlayerProgression);
        Assert.True(winnables.IsObjectAvailableInTray("NotANumberedItem"));
    }
}

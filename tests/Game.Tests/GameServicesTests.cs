/*
 * Checks that the game services run Init through to the end, which shows in the VFX service
 * holding a pooled sparkle effect.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GameServicesTests : EngineTest
{
    [Fact]
    public void TheGameServicesInitialiseToTheEndWithTheEffectsPooledFromTheirPlaceholders()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        GameServices services = TestScene.InitialisableGameServices();

        services.Init();

        Assert.NotNull(services.GameVFXService.GetVFX(GameVFXService.EFFECT_SPARKLE_EFFECT_KEY));
    }
}

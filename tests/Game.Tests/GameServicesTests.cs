using System.Reflection;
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
        // The game scene's services as the engine's loader fills them; the camera service holds its interactive
        // component, and the stain prefabs (house content) do not ship, so the stain pool stays empty.
        GameServices services = new GameObject("GameServices").AddComponent<GameServices>();
        Program.Fill(services, services.transform, 0);
        CameraInteractiveObjectService cameraService = services.CameraInteractiveObjectService;
        cameraService.InteractiveComponents.Add(cameraService.gameObject.AddComponent<CameraInteractiveComponent>());
        typeof(StainsProviderService).GetField("m_MaxStains", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(services.StainsProviderService, 0);

        services.Init();

        Assert.NotNull(services.GameVFXService.GetVFX(GameVFXService.EFFECT_SPARKLE_EFFECT_KEY));
    }
}

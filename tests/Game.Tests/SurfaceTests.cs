/*
 * Checks the destruction of interactive objects in two settings. A table with one surface collider
 * is initialised with an empty prefab path and holds three attached desk lamps. Destroying the
 * table with the static return flag on must add all three lamps back to the tray count. A duck
 * floating on a water handler that has already been destroyed must still be destroyed without the
 * handler keeping it.
 */
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class SurfaceTests : EngineTest
{
    [Fact]
    public void EveryItemOnARemovedSurfaceGoesBackToItsTray()
    {
        LaunchScene();
        WinnableObject lamp = ApplicationServices.Instance.WinnableObjectManagerService.GetWinnableObject("DeskLamp");
        int inTray = lamp.AmountAvailableInTray;
        InteractiveObject table = new GameObject("Table").AddComponent<InteractiveObject>();
        SurfaceComponent surface = table.gameObject.AddComponent<SurfaceComponent>();
        surface.SurfaceColliders.Add(table.gameObject.AddComponent<BoxCollider>());
        table.InteractiveComponents.Add(surface);
        typeof(InteractiveObject).GetField("m_PrefabPath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(table, "");
        table.Initialize();
        for (int i = 0; i < 3; i++)
            Assert.True(surface.AttachObject(new GameObject("DeskLamp").AddComponent<InteractiveObject>(), true));

        // The flag is static and shared across tests, so the finally resets it even when
        // destruction throws.
        InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = true;
        try { table.StartDestruction(); }
        finally { InteractiveObject.RETURN_LIMITED_WINNABLE_OBJECT_ON_DESTROY = false; }
        Assert.Equal(inTray + 3, lamp.AmountAvailableInTray);
    }

    [Fact]
    public void AnItemFloatingOnWaterThatIsGoneIsStillDestroyedCleanly()
    {
        WaterHandler water = new GameObject("WaterHandler").AddComponent<WaterHandler>();
        InteractiveObject duck = new GameObject("RubberDuck").AddComponent<InteractiveObject>();
        water.AddFloatingObject(duck);
        // The handler's object is gone before the duck is destroyed, so the duck's destruction has
        // to cope with a destroyed handler.
        Object.DestroyImmediate(water.gameObject);
        duck.StartDestruction();
        Assert.False(water.ContainsInteractiveObject(duck));
    }
}

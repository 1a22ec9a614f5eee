using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameEnums;

[Collection("Engine")]
public class WishTests
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;

    // The game scene's services as the engine's loader fills them, the camera on an empty floor 0.
    private static GameServices GameScene()
    {
        if (ApplicationServices.IsInstanceNull)
            Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        GameServices services = GameServices.Instance ?? new GameObject("GameServices").AddComponent<GameServices>();
        typeof(GameServices).GetField("m_WishManagerService", Fields).SetValue(services, null);
        typeof(Program).GetMethod("Fill", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { services, services.transform, 0 });
        Floor floor = new GameObject("Floor").AddComponent<Floor>();
        floor.Init(floor.gameObject.AddComponent<FloorData>());
        typeof(CameraInteractiveObjectService).GetField("m_CurrentFloor", Fields).SetValue(services.CameraInteractiveObjectService, floor);
        return services;
    }

    private static Hashtable SavedWish(string type, string wishedFor)
    {
        return new Hashtable { { "WishTypeNameKey", type }, { "WishedForObjectKey", wishedFor } };
    }

    [Fact]
    public void SavedWishesComeBackOpenAtInitExceptTheTutorialCharactersAndAClearedWishLeavesTheSave()
    {
        GameServices services = GameScene();
        BDHSaveManagerService save = ApplicationServices.Instance.SaveManagerService;
        save.SaveWishesData(new Hashtable { { "KEN", SavedWish("FetchWish", "Book") }, { "RALVOVIK", SavedWish("ActivityWish", "YOGA") } });

        WishManagerService wishes = services.WishManagerService;
        wishes.Init();

        Assert.Equal("Book", wishes.GetCharacterWish(eCharacters.KEN).WishedForObject);
        Assert.Equal(eWishType.ACTIVITY, wishes.GetCharacterWish(eCharacters.RALVOVIK).WishType);
        Assert.True(wishes.GetCharacterTimer(eCharacters.KEN).IsStarted);
        Assert.Equal(2, wishes.CurrentlyWishingCharacters.Count);

        wishes.ForceClearWish(eCharacters.KEN);
        Assert.Null(wishes.GetCharacterWish(eCharacters.KEN));
        Assert.Equal(new[] { eCharacters.RALVOVIK }, wishes.CurrentlyWishingCharacters);
        Assert.Equal(new[] { "RALVOVIK" }, new ArrayList(save.LoadWishesData().Keys).ToArray());

        save.SaveWishesData(new Hashtable { { "KEN", SavedWish("FetchWish", "Book") }, { "RALVOVIK", SavedWish("ActivityWish", "YOGA") } });
        wishes = new GameObject("WishManagerService").AddComponent<WishManagerService>();
        typeof(GameServices).GetField("m_WishManagerService", Fields).SetValue(services, wishes);
        typeof(FTUXService).GetField("m_IsInLockedFTUX", Fields).SetValue(services.FTUXService, true);
        try { wishes.Init(); }
        finally { typeof(FTUXService).GetField("m_IsInLockedFTUX", Fields).SetValue(services.FTUXService, false); }
        Assert.Null(wishes.GetCharacterWish(eCharacters.RALVOVIK));
        Assert.Equal(new[] { eCharacters.KEN }, wishes.CurrentlyWishingCharacters);
    }
}

using System.Collections;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CharactersServiceTests : EngineTest
{
    [Fact]
    public void CleaningForRestockEmptiesTheHandsOfSavedCharactersAndReturnsTheirItemsToTheTray()
    {
        if (ApplicationServices.IsInstanceNull)
            Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 5);
        ApplicationServices app = ApplicationServices.Instance;
        WinnableObject lamp = app.WinnableObjectManagerService.GetWinnableObject("DeskLamp");
        app.WinnableObjectManagerService.GainWinnableObject(lamp);
        app.WinnableObjectManagerService.RequestNumberedWinnableObject("DeskLamp", false);
        int inTray = lamp.AmountAvailableInTray;

        Hashtable characters = app.SaveManagerService.LoadCharacterData();
        characters["KEN"] = new Hashtable
        {
            { "CharacterPosition", new ArrayList { 1, 0, 0 } }, { "CharacterIsInElevator", false }, { "CharacterIsHeldByCharacter", false },
            { "CurrentFloorIndex", 0 }, { "CurrentRoomId", "RoomKitchen" }, { "CharacterType", "KEN" }, { "CharacterInTray", false },
            { "CharacterSaveData", new Hashtable() }, { "ObjectsInHandsNames", new ArrayList { "DeskLamp" } },
        };
        app.SaveManagerService.SaveCharacterData(characters);
        app.CharactersService.ResetCharacterDatas();

        app.CharactersService.CleanCharactersForRestocking();

        Assert.Equal(inTray + 1, lamp.AmountAvailableInTray);
        Hashtable ken = (Hashtable)app.SaveManagerService.LoadCharacterData()["KEN"];
        Assert.False(ken.ContainsKey("ObjectsInHandsNames"));
        Assert.Equal("RoomKitchen", ken["CurrentRoomId"]);
    }
}

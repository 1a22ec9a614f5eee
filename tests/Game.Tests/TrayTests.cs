/*
 * Sets up rooms, characters, trays and hand-held objects the way the game scene's services read
 * them, mostly by writing private fields through SetDeclared and GetDeclared. GameSceneRoom puts a
 * floor under the camera service and builds a room whose gender restriction and side limits are
 * set directly. Character creates a character component and ties it into the characters service's
 * data entry for that name, together with a floor index. The one test that adds an item to the
 * default pack removes it in a finally block, so later tests see the pack unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TelraTia.PackDefinitionModule;
using UnityEngine;
using Xunit;
using static GameEnums;
using static TestScene;

[Collection("Engine")]
public class TrayTests : EngineTest
{
    // The game scene's services as the engine's loader fills them, the camera on an empty floor 0, and a room of
    // x from -5 to 5 closed to the given gender.
    private static Room GameSceneRoom(eGender closedTo)
    {
        GameScene();
        Floor floor = new GameObject("Floor").AddComponent<Floor>();
        // A floor initialized with fresh FloorData becomes the camera service's current floor.
        floor.Init(floor.gameObject.AddComponent<FloorData>());
        SetDeclared(GameServices.Instance.CameraInteractiveObjectService, "m_CurrentFloor", floor);
        Room room = new GameObject("Room").AddComponent<Room>();
        Program.Fill(room, room.transform, 0);
        RoomData data = new RoomData();
        SetDeclared(data, "m_RoomId", "RoomBathroom");
        SetDeclared(room, "m_RoomData", data);
        // The gender restriction goes straight into the room's private field. The next lines set x
        // from -5 to 5 and the top at y = 5, and leave the bottom limit untouched.
        SetDeclared(room, "m_CurrentlyRestrictedGender", closedTo);
        ((Transform)GetDeclared(room, "m_LeftLimit")).position = Vector3.left * 5f;
        ((Transform)GetDeclared(room, "m_RightLimit")).position = Vector3.right * 5f;
        ((Transform)GetDeclared(room, "m_TopLimit")).position = Vector3.up * 5f;
        return room;
    }

    // A loaded character at the origin, on the given floor as the characters service records it.
    private static CharacterComponent Character(eCharacters name, int floor)
    {
        InteractiveObject characterObject = new GameObject(name.ToString()).AddComponent<InteractiveObject>();
        CharacterComponent character = characterObject.gameObject.AddComponent<CharacterComponent>();
        Program.Fill(character, characterObject.transform, 0);
        SetDeclared(character, "m_InteractiveObject", characterObject);
        SetDeclared(character, "m_CharacterName", name);
        characterObject.InteractiveComponents.Add(character);
        // The characters service keeps its data in a private dictionary keyed by character name.
        // The entry for this name is pointed at the new component and given the floor index.
        object data = ((IDictionary)GetDeclared(ApplicationServices.Instance.CharactersService, "m_CharactersData"))[name];
        SetDeclared(data, "m_CharacterComponent", character);
        SetDeclared(data, "m_CurrentFloorIndex", floor);
        return character;
    }

    [Fact]
    public void AManTappedFromTheTrayIntoARoomClosedToMenStaysInTheTray()
    {
        Room bathroom = GameSceneRoom(eGender.MALE);
        // The bathroom is added both to the rooms the camera currently sees and to the house's
        // private room list.
        GameServices.Instance.CameraInteractiveObjectService.CurrentlySeenRooms.Add(bathroom);
        ((List<Room>)GetDeclared(GameServices.Instance.HouseService, "m_Rooms")).Add(bathroom);
        OpenGameSceneView<View>();
        CharacterComponent ken = Character(eCharacters.KEN, 0);
        CharacterTrayScrollDataItem item = new GameObject("KenItem").AddComponent<CharacterTrayScrollDataItem>();
        // The item id matches the PackItem name added to the default pack below, so the tray finds
        // Ken among the free items.
        item.ItemId = "KenInteractiveObject";
        item.m_ToBeDisplayed = new GameObject("KenIcon");
        CharacterItemContainer container = new GameObject("KenContainer").AddComponent<CharacterItemContainer>();
        container.ScrollDataItem = item;
        List<PackItem> freeItems = PackDefinition.Instance.GetPack("DefaultPack").Items;
        freeItems.Add(new PackItem { Name = "KenInteractiveObject" });

        // RemoveAt drops the last element, which is the item added just above, even if the tap
        // throws. Because the only seen room is closed to men, Ken must not be marked as just
        // dragged out of the tray.
        try { new GameObject("CharacterTray").AddComponent<CharacterTrayItemManager>().OnItemTouch(container, ItemManager.eItemTouch.TAP); }
        finally { freeItems.RemoveAt(freeItems.Count - 1); }

        Assert.False(ken.InteractiveObject.IsJustDraggedOutOfTray);
    }

    [Fact]
    public void TheTutorialHostJoinsARoomWithSpaceAsOftenAsItNeedsWithoutPushingOutItsCharacters()
    {
        Room hall = GameSceneRoom(eGender.FEMALE);
        // The limit is two characters per view. Ken is recorded on floor 0 and the host, Ralvovik,
        // on floor -1.
        SetDeclared(GameServices.Instance.ItemPerformanceService, "m_MaxCharactersPerFrustrum", 2);
        CharacterComponent ken = Character(eCharacters.KEN, 0);
        Character(eCharacters.RALVOVIK, -1);
        HallFtux ftux = new GameObject("HallFtux").AddComponent<HallFtux>();
        // The spawn method is non-public on BaseRoomFTUX, so it is fetched by reflection and
        // invoked on a HallFtux. It is called twice on the same hall, and Ken must not start being
        // destroyed.
        MethodInfo spawnHost = typeof(BaseRoomFTUX).GetMethod("SpawnRalvovikInRoomForFtux", BindingFlags.Instance | BindingFlags.NonPublic);

        spawnHost.Invoke(ftux, new object[] { hall });
        spawnHost.Invoke(ftux, new object[] { hall });

        Assert.False(ken.InteractiveObject.HasStartedDestruction);
    }

    // Slot i holds reference i at offset i to the right; the inactive slots are dropped.
    [Theory]
    [InlineData(new[] { 1 }, new[] { 0, 2, 3, 4 })]
    [InlineData(new[] { 1, 3 }, new[] { 0, 2, 4 })]
    public void RefreshingTheCharacterTrayShiftsEveryLaterSlotOverEachRemovedOne(int[] removed, int[] kept)
    {
        CharacterTrayScrollItemController tray = new GameObject("CharacterTray").AddComponent<CharacterTrayScrollItemController>();
        SetDeclared(tray, "m_ItemContainersParent", tray.gameObject);
        // A zero-length frame runs before the five containers are added to the tray.
        EngineLoop.Step(0f);
        for (int i = 0; i < 5; i++)
            tray.ItemContainers.Add(new GameObject("Container" + i));
        foreach (int i in removed)
            tray.ItemContainers[i].SetActive(false);
        SetDeclared(tray, "m_ScrollItemReferenceIndex", new[] { 0, 1, 2, 3, 4 });
        SetDeclared(tray, "m_ScrollItemContainersOffset", new[] { 0, 1, 2, 3, 4 }.Select(i => Vector3.right * i).ToArray());

        tray.RefreshTray();

        // Only the first kept.Length slots are compared. For removed {1, 3} they must hold
        // references 0, 2, 4 with offsets (0,0,0), (2,0,0), (4,0,0), so each remaining slot keeps
        // its own offset.
        Assert.Equal(kept, tray.ScrollItemReferenceIndex[..kept.Length]);
        Assert.Equal(kept.Select(i => Vector3.right * i), tray.ScrollItemContainersOffset[..kept.Length]);
    }

    [Fact]
    public void AnObjectReassignedToAHandTakesItsInHandShape()
    {
        InteractiveObject umbrella = new GameObject("Umbrella").AddComponent<InteractiveObject>();
        InHandSpecificationsComponent inHand = umbrella.gameObject.AddComponent<InHandSpecificationsComponent>();
        // The in-hand shape is OPENED, and the shape component has a single behaviour, for OPENED.
        SetDeclared(inHand, "m_InHandVisualShape", eVisualComponentShape.OPENED);
        ShapedVisualBehaviourComponent shape = umbrella.gameObject.AddComponent<ShapedVisualBehaviourComponent>();
        SetDeclared(shape, "m_InteractiveObject", umbrella);
        SetDeclared(shape, "m_VisualBehaviourDatas", new List<VisualBehaviourData> { new VisualBehaviourData { m_VisualComponentShape = eVisualComponentShape.OPENED } });
        umbrella.InteractiveComponents.AddRange(new BaseInteractiveComponent[] { inHand, shape });
        CharacterHandsManager hands = new GameObject("Hands").AddComponent<CharacterHandsManager>();
        // The umbrella is placed in the left hand through the private field, and
        // ReassignObjectToHand then applies the in-hand shape.
        SetDeclared(hands, "m_InteractiveObjectInLeftHand", umbrella);

        hands.ReassignObjectToHand();

        Assert.Equal(eVisualComponentShape.OPENED, shape.CurrentVisualComponentShape);
    }

    // A mirror's tray, filled as its scene holds it, shows an icon for each item of its list, in order.
    [Theory]
    [InlineData(eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY)]
    [InlineData(eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY)]
    public void AMirrorTrayShowsAnIconForEachOfItsItems(eTrayType trayType)
    {
        LaunchScene();
        HouseScrollItemController tray = new GameObject("Tray").AddComponent<HouseScrollItemController>();
        Fill(tray);
        TrayData trayData = TrayData.GetTrayData(trayType);

        // The comparison is by order. Each tray entry's first item data holder must carry the name
        // of the matching item in the tray data's list.
        tray.PopulateScrollData(trayData);

        Assert.Equal(trayData.GetDataList().ConvertAll(item => item.WinnableObjectName),
            tray.ScrollData.ComponentList.ConvertAll(entry => ((HouseTrayScrollDataItem)entry).ItemDataHolders[0].WinnableObjectName));
    }

    // The fridge's tray, filled as its scene holds it, shows an icon for each produce item in stock (the icons'
    // shapes in the tray are art: here each takes one cell).
    [Fact]
    public void TheFridgesTrayShowsAnIconForEachProduceItemInStock()
    {
        GameScene();
        OpenGameSceneView<View>();
        TrayData produce = TrayData.GetTrayData(eTrayType.PRODUCE);
        // Only produce with AmountAvailableInTray above zero counts as in stock, and the tray must
        // show exactly those items.
        List<string> inStock = produce.GetDataList().FindAll(item => item.AmountAvailableInTray > 0).ConvertAll(item => item.WinnableObjectName);
        ContextualTrayScrollItemController tray = new GameObject("Tray").AddComponent<ContextualTrayScrollItemController>();
        // The type map has the loader build a HouseScrollData for the m_ScrollData field.
        SerializedFieldLoader.Fill(tray, tray.transform, 0, new Dictionary<string, Type[]> { ["m_ScrollData"] = new[] { typeof(HouseScrollData) } });
        // Each in-stock item's icon prefab is loaded from the Food tray items folder and set to
        // one cell before the tray is filled.
        foreach (ItemDataHolder icon in inStock.Select(item => Resources.Load<ItemDataHolder>("Prefabs/Gameplay/TrayItems/Food/" + item)))
            SetDeclared(icon, "m_TetrisShape", eTetrisStyleShape.SINGLE);

        tray.PopulateScrollData(produce);

        // The holders of all entries are flattened in order, so an entry that holds several icons
        // is read in full.
        Assert.Equal(inStock, tray.ScrollData.ComponentList.SelectMany(entry => ((ContextualTrayScrollDataItem)entry).ItemDataHolders).Select(icon => icon.WinnableObjectName).ToList());
    }
}

/*
 * Drives character code inside a launched scene: restock cleaning of saved characters, room gender
 * restriction, per-character needs saves, pet reaction and wave event lifetimes, topic icons,
 * activity outfits and water-drip anchors. Each test builds the objects it needs by hand and
 * writes private fields by name in place of scene content. Event tests call StartEvent once, then
 * alternate EngineLoop.Step with UpdateEvent so timers advance before each update. Being in the
 * Engine collection keeps these tests from running in parallel with others in that collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class CharactersServiceTests : EngineTest
{
    [Fact]
    public void CleaningForRestockEmptiesTheHandsOfSavedCharactersAndReturnsTheirItemsToTheTray()
    {
        LaunchScene(5);
        ApplicationServices app = ApplicationServices.Instance;
        WinnableObject lamp = app.WinnableObjectManagerService.GetWinnableObject("DeskLamp");
        // The lamp is gained and a numbered copy requested before the tray count is read, so the
        // later assertion measures only what restock cleaning returns.
        app.WinnableObjectManagerService.GainWinnableObject(lamp);
        app.WinnableObjectManagerService.RequestNumberedWinnableObject("DeskLamp", false);
        int inTray = lamp.AmountAvailableInTray;

        Hashtable characters = app.SaveManagerService.LoadCharacterData();
        // Ken's saved record holds one DeskLamp in his hands and names a room, so the test can
        // check both what cleaning removes and what it keeps.
        characters["KEN"] = new Hashtable
        {
            { "CharacterPosition", new ArrayList { 1, 0, 0 } }, { "CharacterIsInElevator", false }, { "CharacterIsHeldByCharacter", false },
            { "CurrentFloorIndex", 0 }, { "CurrentRoomId", "RoomKitchen" }, { "CharacterType", "KEN" }, { "CharacterInTray", false },
            { "CharacterSaveData", new Hashtable() }, { "ObjectsInHandsNames", new ArrayList { "DeskLamp" } },
        };
        app.SaveManagerService.SaveCharacterData(characters);
        app.CharactersService.ResetCharacterDatas();

        app.CharactersService.CleanCharactersForRestocking();

        // Example: if the tray held 2 lamps before, returning the one lamp in Ken's hands leaves
        // 3.
        Assert.Equal(inTray + 1, lamp.AmountAvailableInTray);
        Hashtable ken = (Hashtable)app.SaveManagerService.LoadCharacterData()["KEN"];
        // The hands entry is removed outright rather than emptied, while the rest of Ken's record,
        // such as his room, stays as saved.
        Assert.False(ken.ContainsKey("ObjectsInHandsNames"));
        Assert.Equal("RoomKitchen", ken["CurrentRoomId"]);
    }

    [Fact]
    public void AHumanBarsTheOtherGenderFromItsRoomEachCharacterKeepsItsNeedsAndAPetStopsReactingAfterObserving()
    {
        LaunchScene();

        // Ken walks into the bathroom: the girls are barred.
        Room bathroom = new GameObject("RoomBathroom").AddComponent<Room>();
        SetDeclared(bathroom, "m_IsGenderRestricted", true);
        foreach (string limit in new[] { "m_LeftLimit", "m_RightLimit", "m_BottomLimit", "m_TopLimit" })
            SetDeclared(bathroom, limit, bathroom.transform);
        InteractiveObject ken = new GameObject("Ken").AddComponent<InteractiveObject>();
        CharacterComponent kenCharacter = ken.gameObject.AddComponent<CharacterComponent>();
        SetDeclared(kenCharacter, "m_CharacterName", GameEnums.eCharacters.KEN);
        // Ken's character component is listed on the object before UpdateObjectsInRoomList; a male
        // entering a gender-restricted room must make FEMALE the restricted gender.
        ken.InteractiveComponents.Add(kenCharacter);
        bathroom.UpdateObjectsInRoomList(ken);
        Assert.Equal(GameEnums.eGender.FEMALE, bathroom.CurrentlyRestrictedGender);

        // Ken's needs cooldowns come back as he saved them, whatever another character saves after him.
        CharacterNeedsHandler kenNeeds = new CharacterNeedsHandler(GameEnums.eCharacters.KEN);
        GameEnums.eCharacterNeedsType need = kenNeeds.GetNextCharacterNeedsType();
        kenNeeds.Save();
        new CharacterNeedsHandler(GameEnums.eCharacters.RALVOVIK).ResetDatas();
        // The cooldown dictionary is private, so reflection reads it from a fresh KEN handler; it
        // must still hold 3 for the drawn need, untouched by the RALVOVIK reset.
        FieldInfo cooldowns = typeof(CharacterNeedsHandler).GetField("m_NeedsCoolDownCounterDictionary", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(3, ((Dictionary<GameEnums.eCharacterNeedsType, int>)cooldowns.GetValue(new CharacterNeedsHandler(GameEnums.eCharacters.KEN)))[need]);
        // Resets Ken's saved needs so later tests do not start with this cooldown.
        new CharacterNeedsHandler(GameEnums.eCharacters.KEN).ResetDatas();

        // A pet only observes: once the observation ends, its reaction event stops.
        AnimalCharacterComponent pet = new GameObject("Honey").AddComponent<AnimalCharacterComponent>();
        Program.Fill(pet, pet.transform, 0);
        CharacterConversationDisplayHandler talk = new GameObject("Talk").AddComponent<CharacterConversationDisplayHandler>();
        Program.Fill(talk, talk.transform, 0);
        SetDeclared(pet, "m_CharacterConversationHandler", talk);
        SetDeclared(pet, "m_CharacterReactionIconHandler", new GameObject("ReactionIcon").AddComponent<CharacterReactionIconHandler>());
        CharacterReactionEventInteraction reaction = new CharacterReactionEventInteraction();
        // The event is marked initialized and handed the pet and its reaction data by field, with
        // no initialization call.
        SetDeclared(reaction, "m_IsInitialized", true);
        SetDeclared(reaction, "m_CharacterComponent", pet);
        SetDeclared(reaction, "m_CharacterReactionData", new CharacterReactionData(GameEnums.eCharacterReactionDataType.TRANSFORMATION, null, "Cake", false, 1f, null, GameEnums.eLookAtBehaviour.NONE, 1f, null, GameEnums.eLookAtBehaviour.NONE));
        reaction.StartEvent();
        // Twenty steps of 0.1 s give the event 2 s of game time, with UpdateEvent after each step;
        // it must reach STOPPED within that span.
        for (int i = 0; i < 20; i++) { EngineLoop.Step(0.1f); reaction.UpdateEvent(); }
        Assert.Equal(BaseEventInteraction.eStatus.STOPPED, reaction.Status);
    }

    [Fact]
    public void AWaverWhoLeftIdleBeforeTheWaveStartsIsFreedOnceTheWaveTimeIsOver()
    {
        LaunchScene();
        CharacterComponent waver = Ralvovik();
        CharacterWaveHelloEventInteraction wave = new CharacterWaveHelloEventInteraction();
        SetDeclared(wave, "m_IsInitialized", true);
        SetDeclared(wave, "m_WavingCharacterComponent", waver);
        SetDeclared(wave, "m_ReceivingWaveCharacterComponent", new GameObject("Ken").AddComponent<CharacterComponent>());
        ((Timer)GetDeclared(wave, "m_WaitTimer")).m_OnDone = (Timer.OnDone)System.Delegate.CreateDelegate(typeof(Timer.OnDone), wave, "OnWaitTimerEnded");
        // The waver starts in a conversation so the final assertion can show the event releasing
        // her.
        waver.IsInConversation = true;

        // Ralvovik plays no idle when the wave starts, so she does not wave, but the event still ends in time.
        wave.StartEvent();
        // 25 steps of 0.1 s give 2.5 s of game time for the wait to run out.
        for (int i = 0; i < 25; i++) { EngineLoop.Step(0.1f); wave.UpdateEvent(); }
        Assert.Equal(BaseEventInteraction.eStatus.STOPPED, wave.Status);
        Assert.False(waver.IsInConversation);
    }

    [Fact]
    public void TheCushionTopicShowsTheCushionIcon()
    {
        LaunchScene();
        BaseTopicDisplayHandler bubble = new GameObject("Bubble").AddComponent<BaseTopicDisplayHandler>();
        GameObject iconObject = new GameObject("Icon");
        iconObject.AddComponent<MeshRenderer>();
        AlriLix icon = iconObject.AddComponent<AlriLix>();
        AlriLixAtlasData icons = ScriptableObject.CreateInstance<AlriLixAtlasData>();
        // Three sprite names are listed so Show must pick the cushion entry from among others, not
        // merely the only one.
        icons.m_SpriteNames.AddRange(new[] { "Convo_Icons_Ambulance", "Convo_Icons_Cupcake", "Convo_Icons_Cushion" });
        icon.SwitchCollection(icons);
        SetDeclared(bubble, "m_TopicIcon", icon);
        SetDeclared(bubble, "m_ContainerTransform", bubble.transform);

        bubble.Show(GameEnums.eConversationTopicType.CUSHION);

        Assert.Equal("Convo_Icons_Cushion", icon.CurrentSprite);
    }

    [Fact]
    public void ACharacterSavedDuringAYogaActivityKeepsTheTopSheWoreBeforeInHerSave()
    {
        // Ralvovik putting on a top before a yoga spot gives her its outfit.
        LaunchScene();
        CharacterComponent character = Ralvovik();
        // The first top of VirtualMirrorTopsList is used, and its name is what the save is later
        // searched for.
        string topName = VirtualMirrorTopsList.WinnableObjects[0].WinnableObjectName;
        InteractiveObject top = Top(topName);
        top.Initialize();
        try
        {
            // The customization must be accepted, or the outfit check below would test nothing.
            Assert.True(character.TryCustomizeCharacter(top, false, true));

            character.CharacterCustomizations.TrySetActivityOutfit(GameEnums.eCharacterActivityOutfitType.YOGA);

            // After the switch to the yoga outfit, the serialized customization save must still
            // contain the name of the top she put on.
            Assert.Contains(topName, Newtonsoft.Json.JsonConvert.SerializeObject(character.CharacterCustomizations.Save()));
        }
        finally
        {
            // Unloads the top even when an assertion throws.
            Resources.UnloadAsset(top);
        }
    }

    [Fact]
    public void AWetCharacterDripsFromHerBodyAnchorAndNotUnderHerHat()
    {
        LaunchScene();
        CharacterComponent character = Ralvovik();
        WaterDrippingStainComponent dripping = character.gameObject.AddComponent<WaterDrippingStainComponent>();
        Fill(dripping);
        // The body anchor's parent is noted before Initialize; the assertion checks that
        // Initialize left the anchor there instead of reparenting it.
        Transform body = (Transform)GetDeclared(dripping, "m_BodyWaterDroppingAnchor");
        Transform bodyParent = body.parent;
        dripping.Initialize(character.InteractiveObject);
        Assert.Same(bodyParent, body.parent);
    }
}

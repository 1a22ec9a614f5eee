/*
 * Tests band music, instrument seats, the hall slide's capacity rules and the DJ table's colour
 * choice inside the engine fixture. Setup mostly creates bare components and injects their private
 * fields by reflection. Call invokes private handlers by name, and helpers such as SetDeclared and
 * GetDeclared reach declared fields, so the tests drive event handlers directly rather than
 * through taps or physics. Band tests install a fresh BandMusicControllerService into
 * GameServices. The hall slide tests share HallSlideFloor and TappableHallSlide and read which
 * attributes the slide's floor surface excludes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class MusicTests : EngineTest
{
    /// <summary>
    /// Finds a non-public instance method by name on the target's runtime type. A private method of
    /// a base class is not found, and an overloaded name makes GetMethod throw an ambiguity error.
    /// An exception inside the method arrives wrapped in TargetInvocationException.
    /// </summary>
    private static void Call(object target, string method, params object[] arguments)
    {
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
    }

    /// <summary>
    /// Sets the two private fields the tests rely on, the instrument type and a particle system on
    /// the same object, and leaves the rest at their defaults.
    /// </summary>
    private static MusicInstrument Instrument(MusicInstrument.eInstruments type, Vector3 position)
    {
        MusicInstrument instrument = new GameObject(type.ToString()).AddComponent<MusicInstrument>();
        instrument.transform.position = position;
        typeof(MusicInstrument).GetField("m_Instrument", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instrument, type);
        typeof(MusicInstrument).GetField("m_MusicParticleSystem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(instrument, instrument.gameObject.AddComponent<ParticleSystem>());
        return instrument;
    }

    [Fact]
    public void APlayedInstrumentUnmutesOnlyItsOwnBandTrackAtItsPlaceAndTheBandStopsWhenNoneIsPlayed()
    {
        LaunchScene();
        // GameServices is created only when the scene has none, and only that created object is
        // destroyed at the end.
        GameObject ownServices = null;
        if (GameServices.Instance == null)
            (ownServices = new GameObject("GameServices")).AddComponent<GameServices>();
        GameServices services = GameServices.Instance;
        BandMusicControllerService band = new GameObject("BandMusicControllerService").AddComponent<BandMusicControllerService>();
        FieldInfo bandField = typeof(GameServices).GetField("m_BandMusicControllerService", BindingFlags.Instance | BindingFlags.NonPublic);
        // The scene's band service is kept aside and replaced by a fresh one, so the guitar
        // reaches the band this test inspects; the original is put back at the end.
        object sceneBand = bandField.GetValue(services);
        bandField.SetValue(services, band);
        band.Init();
        MusicInstrument guitar = Instrument(MusicInstrument.eInstruments.ELECTRIC_GUITAR, new Vector3(2f, 0f, 1f));

        // The guitar is played with no character, and five 0.1 s steps let the band start its
        // tracks.
        guitar.Play(null);
        EngineLoop.Run(0.1f, 5);
        LoopingSFX3DHandler[] tracks = band.GetComponentsInChildren<LoopingSFX3DHandler>();
        // The band is expected to hold eight looping tracks. All are muted except the guitar's,
        // which sits at the guitar's position (2, 0, 1).
        Assert.Equal(8, tracks.Length);
        LoopingSFX3DHandler heard = Assert.Single(tracks, t => !t.LoopingAudioSource.mute);
        Assert.Equal(guitar.transform.position, heard.transform.position);
        Assert.True(AudioManager.Instance.IsLooping3DSFXPlaying("ElectricGuitarTrack", band.gameObject));

        // Stopping the only played instrument is expected to stop the drum track as well as the
        // guitar track, so the whole band goes quiet.
        guitar.Stop();
        EngineLoop.Run(0.1f, 5);
        Assert.False(guitar.IsPlaying);
        Assert.False(AudioManager.Instance.IsLooping3DSFXPlaying("ElectricGuitarTrack", band.gameObject));
        Assert.False(AudioManager.Instance.IsLooping3DSFXPlaying("DrumTrack", band.gameObject));
        bandField.SetValue(services, sceneBand);
        // Object.Destroy is deferred to the end of the frame, so the final step carries the
        // destroys out before the next test.
        Object.Destroy(band.gameObject);
        Object.Destroy(guitar.gameObject);
        Object.Destroy(ownServices);
        EngineLoop.Step(0.1f);
    }

    [Fact]
    public void ADrummerOnItsAnchorPlaysASoloUntilHeLeavesAndAFloorChangeCuttingTheSoloGivesTheBandBackItsVolume()
    {
        // Here SetDeclared installs the band. Ken is filled and his animation dictionaries are fed
        // through the private method, so the drum can take him.
        Services();
        BandMusicControllerService band = new GameObject("BandMusicControllerService").AddComponent<BandMusicControllerService>();
        SetDeclared(GameServices.Instance, "m_BandMusicControllerService", band);
        band.Init();
        MusicInstrument drum = Instrument(MusicInstrument.eInstruments.DRUM, Vector3.one);
        CharacterComponent ken = new GameObject("Ken").AddComponent<CharacterComponent>();
        Program.Fill(ken, ken.transform, 0);
        Call(ken.CharacterAnimationController, "FeedDictionaries");

        // What the drum's anchor does when Ken sits on it.
        drum.Play(ken);
        // With Ken at the drum, the solo is expected to play on the drum's own track at volume
        // 0.4.
        drum.PlaySolo();
        Assert.True(band.IsSoloPlaying(drum));
        LoopingSFX3DHandler track = Assert.Single(band.GetComponentsInChildren<LoopingSFX3DHandler>(), t => t.transform.position == drum.transform.position);
        Assert.Equal(0.4f, track.LoopingAudioSource.volume);

        // Muting and then unmuting the assigned tracks must end the solo and bring the track back
        // to full volume 1.
        band.SetMuteAssignedTracks(true);
        band.SetMuteAssignedTracks(false);
        Assert.False(band.IsSoloPlaying(drum));
        Assert.Equal(1f, track.LoopingAudioSource.volume);

        // Ken leaves the drum's anchor: the drum stops and plays no solo for him.
        InstrumentCharacterAnimationAnchorComponent seat = drum.gameObject.AddComponent<InstrumentCharacterAnimationAnchorComponent>();
        // The seat is tied to this drum through its private field, so removing the character
        // reaches the drum.
        SetDeclared(seat, "m_MusicInstrument", drum);
        seat.OnCharacterRemoved();
        // A PlaySolo after the removal must leave the drum stopped.
        drum.PlaySolo();
        Assert.False(drum.IsPlaying);
    }

    // A hall slide with no stairs whose one floor surface is the slide's floor.
    private static SurfaceComponent HallSlideFloor(HallSlideFurnitureEventController slide)
    {
        InteractiveObject floor = new GameObject("Floor").AddComponent<InteractiveObject>();
        floor.Attributes.Add(GameEnums.eAttributes.FLOOR);
        SurfaceComponent surface = floor.gameObject.AddComponent<SurfaceComponent>();
        SetDeclared(surface, "m_InteractiveObject", floor);
        SetDeclared(slide, "m_LeftStairList", new List<InteractiveObject>());
        // The requested-component dictionary lists this surface as the only floor surface, and its
        // AttributeExclusionList is what the tests read.
        SetDeclared(slide, "m_RequestedComponentDictionary", new Dictionary<BaseFurnitureEventController.eRequestedComponentType, List<BaseInteractiveComponent>>
            { { BaseFurnitureEventController.eRequestedComponentType.FLOOR_SURFACE_COMPONENT, new List<BaseInteractiveComponent> { surface } } });
        return surface;
    }

    [Fact]
    public void TheHallSlideFloorClosesToSmallItemsWhenFullThePoolSlideTiltsFromItsStartWaypointAndTheDJTablePicksAnyFreeColour()
    {
        // Seven balls on the hall slide's floor fill the slide: the floor then takes no small item.
        HallSlideFurnitureEventController slide = new GameObject("HallSlide").AddComponent<HallSlideFurnitureEventController>();
        SurfaceComponent surface = HallSlideFloor(slide);
        for (int i = 0; i < HallSlideFurnitureEventController.MAX_OBJECTS_IN_SLIDE; i++)
            Call(slide, "OnObjectAddedToSurface", surface, new GameObject("Ball").AddComponent<InteractiveObject>());
        Assert.Contains(GameEnums.eAttributes.SMALL, surface.AttributeExclusionList);
        Assert.Contains(GameEnums.eAttributes.VERY_SMALL, surface.AttributeExclusionList);

        // A fifth of the way from a flat waypoint to one pitched 30 degrees, the swimmer is pitched 6 degrees.
        Transform swimmer = new GameObject("Swimmer").transform, start = new GameObject("Start").transform, end = new GameObject("End").transform;
        end.position = new Vector3(10f, 0f, 0f);
        end.localEulerAngles = new Vector3(30f, 0f, 0f);
        swimmer.position = new Vector3(2f, 0f, 0f);
        // The swimmer fills all three transform slots and the waypoints are start and end. At x =
        // 2 out of 10 it is 0.2 of the way, and 0.2 × 30 gives the 6 degrees checked to three
        // decimals.
        Call(new BasePoolAnimationEventInteraction(swimmer, swimmer, swimmer, new List<Transform> { start, end }), "OnTweenAnimationUpdate");
        Assert.Equal(6f, swimmer.localEulerAngles.x, 3);

        // A new DJ table's first press may take any colour of its pool, the last one (dark blue) included.
        Random.InitState(17);
        HashSet<GameEnums.eColour> picked = new HashSet<GameEnums.eColour>();
        for (int i = 0; i < 40; i++)
        {
            DJColourButtonComponent button = new GameObject("DJButton").AddComponent<DJColourButtonComponent>();
            new GameObject("DJTable").AddComponent<DJColourButtonController>().ChangeColour(GameEnums.eColour.NONE, button, DJColourButtonComponent.DJButtonSideEnum.LEFT);
            picked.Add(button.CurrentColor.Key);
        }
        Assert.Contains(GameEnums.eColour.DARK_BLUE, picked);
    }

    [Fact]
    public void TheHallSlideFloorTakesSmallItemsAgainAfterAStairWobbleAndWhenAnObjectLeavesTheFullBallpit()
    {
        LaunchScene();
        HallSlideFurnitureEventController slide = new GameObject("HallSlide").AddComponent<HallSlideFurnitureEventController>();
        SurfaceComponent surface = HallSlideFloor(slide);
        // A stair and an Animator give the wobble something to act on, and ten 0.1 s steps give it
        // one second to end.
        SetDeclared(slide, "m_StairTransformList", new List<Transform> { new GameObject("Stair").transform });
        SetDeclared(slide, "m_HallSlideAnimator", slide.gameObject.AddComponent<Animator>());

        // Tapping the open slide while the ballpit is in use wobbles the stairs; once done, the floor takes small items again.
        Call(slide, "StartStairWobble");
        EngineLoop.Run(0.1f, 10);
        Assert.Empty(surface.AttributeExclusionList);

        // Seven objects fill the slide; the last one leaving the ballpit opens the floor to small items again.
        for (int i = 0; i < HallSlideFurnitureEventController.MAX_OBJECTS_IN_SLIDE; i++)
            Call(slide, "OnObjectAddedToSurface", surface, new GameObject("Ball").AddComponent<InteractiveObject>());
        // Detaching with null arguments after the slide was filled must empty the exclusion list.
        Call(slide, "OnObjectDetachedFromBallpit", null, null);
        Assert.Empty(surface.AttributeExclusionList);
    }

    // A hall slide with no stairs that a tap opens or closes, with its floor.
    private static HallSlideFurnitureEventController TappableHallSlide(out SurfaceComponent floor)
    {
        LaunchScene();
        HallSlideFurnitureEventController slide = new GameObject("HallSlide").AddComponent<HallSlideFurnitureEventController>();
        floor = HallSlideFloor(slide);
        // Empty lists, a ballpit surface, a filled button and an Animator are injected so the tap
        // and anchor handlers find each reference set.
        SetDeclared(slide, "m_RightStairList", new List<InteractiveObject>());
        SetDeclared(slide, "m_BallpitAnchors", new List<CharacterAnimationAnchorComponent>());
        SetDeclared(slide, "m_StairAnchors", new List<CharacterAnimationAnchorComponent>());
        SetDeclared(slide, "m_StairsAnchorsToHideArrows", new List<SitCharacterAnimationAnchorComponent>());
        SetDeclared(slide, "m_BallpitSurface", new GameObject("Ballpit").AddComponent<SurfaceComponent>());
        SetDeclared(slide, "m_BaseEventInteractionList", new List<BaseEventInteraction>());
        TapOpenActivityButtonComponent button = new GameObject("Button").AddComponent<TapOpenActivityButtonComponent>();
        Fill(button);
        SetDeclared(slide, "m_TapOpenActivityButtonComponent", button);
        Animator animator = slide.gameObject.AddComponent<Animator>();
        // Playing Done at normalised time 1 starts the slide as if its last animation had already
        // ended.
        animator.Play("Done", 0, 1f);
        SetDeclared(slide, "m_HallSlideAnimator", animator);
        return slide;
    }

    private static InteractiveObject HallSlideCharacter()
    {
        InteractiveObject body = new GameObject("Character").AddComponent<InteractiveObject>();
        // Listing the CharacterComponent among the object's interactive components is what these
        // tests give the slide to count as a character.
        body.InteractiveComponents.Add(body.gameObject.AddComponent<CharacterComponent>());
        return body;
    }

    [Fact]
    public void ACharacterLeftOnAStairWhenTheOpenSlideIsTappedClosedStillCountsTowardsTheCharacterLimit()
    {
        HallSlideFurnitureEventController slide = TappableHallSlide(out SurfaceComponent floor);

        // Ken sits on a stair of the open slide, which is tapped closed; then he leaves the stair.
        InteractiveObject ken = HallSlideCharacter();
        CharacterAnimationAnchorComponent stair = new GameObject("Stair").AddComponent<CharacterAnimationAnchorComponent>();
        SetDeclared(stair, "m_Character", ken);
        ((List<CharacterAnimationAnchorComponent>)GetDeclared(slide, "m_StairAnchors")).Add(stair);
        // The slide is marked open directly, and the stair joins the slide's stair anchors so the
        // tap sees Ken seated on it.
        SetDeclared(slide, "m_HallSlideIsOn", true);
        Call(slide, "OnCharacterAddedToAnchor", stair, ken);
        // The tap closes the slide while Ken is still seated. He then leaves: the anchor is
        // cleared before the removal handler runs.
        Call(slide, "OnObjectTapped", null, null);
        SetDeclared(stair, "m_Character", null);
        Call(slide, "OnCharacterRemovedFromAnchor", stair, ken);

        // Three characters on the floor fill the slide: the floor takes no fourth.
        for (int i = 0; i < HallSlideFurnitureEventController.MAX_CHARACTERS_IN_SLIDE; i++)
            Call(slide, "OnObjectAddedToSurface", floor, HallSlideCharacter());
        Assert.Contains(GameEnums.eAttributes.CHARACTER, floor.AttributeExclusionList);
    }

    [Fact]
    public void ACharacterWhoSlidFromTheFloorIntoTheBallpitIsCountedOffOnlyOnceTheOpenSlideKeepsItsCharacterLimit()
    {
        HallSlideFurnitureEventController slide = TappableHallSlide(out SurfaceComponent floor);

        // Ken stands on the floor when the slide is tapped open; he slides into the ballpit and is taken out of it.
        InteractiveObject ken = HallSlideCharacter();
        // Ken enters through the floor handler before the tap, so he is on the floor when the
        // slide opens.
        Call(slide, "OnObjectAddedToSurface", floor, ken);
        Call(slide, "OnObjectTapped", null, null);
        Call(slide, "OnObjectRemovedFromSurface", floor, ken);
        // The cast makes null a single argument rather than a null params array; without it,
        // Invoke would get no arguments for a one-parameter handler and throw.
        Call(slide, "OnCharacterAddedToBallpit", (object)null);
        Call(slide, "OnCharacterRemovedFromBallpit", (object)null);

        // Three characters on the stairs of the open slide fill it: the floor then bars characters.
        CharacterAnimationAnchorComponent stair = new GameObject("Stair").AddComponent<CharacterAnimationAnchorComponent>();
        // The same anchor object is passed for all three characters; only the characters differ.
        for (int i = 0; i < HallSlideFurnitureEventController.MAX_CHARACTERS_IN_SLIDE; i++)
            Call(slide, "OnCharacterAddedToAnchor", stair, HallSlideCharacter());
        Assert.Contains(GameEnums.eAttributes.CHARACTER, floor.AttributeExclusionList);
    }

    [Fact]
    public void AMusicianWhoIsHandedASecondInstrumentEndsTheBandEventWhenHeLeavesTheStage()
    {
        Services();
        MusicBandFurnitureEventController stage = new GameObject("Stage").AddComponent<MusicBandFurnitureEventController>();
        // The soft-dance anchor is pointed at the stage's own transform, so the event has a
        // position.
        SetDeclared(stage, "m_SoftDanceBEIPositionAnchor", stage.transform);
        InteractiveObject ken = new GameObject("Ken").AddComponent<InteractiveObject>();
        ken.InteractiveComponents.Add(ken.gameObject.AddComponent<CharacterComponent>());
        CharacterAnimationAnchorComponent drumSeat = new GameObject("DrumSeat").AddComponent<CharacterAnimationAnchorComponent>();
        SetDeclared(drumSeat, "m_Character", ken);
        BandMusicBEI band = new BandMusicBEI();
        // The event gets Ken's drum seat as its only anchor, an empty floor list and the stage,
        // and must accept them.
        Assert.True(band.TryInitializeEventInteraction(
            new KeyValuePair<string, object>(BaseEventInteraction.INIT_FEC_CHARACTER_ANIMATION_ANCHOR_COMPONENT_LIST_KEY, new List<BaseInteractiveComponent> { drumSeat }),
            new KeyValuePair<string, object>(BaseEventInteraction.INIT_FEC_FLOOR_SURFACE_COMPONENT_LIST_KEY, new List<BaseInteractiveComponent>()),
            new KeyValuePair<string, object>(BaseEventInteraction.INIT_FEC_OBJECT, stage)));
        band.StartEvent();

        // Ken, at the drum, is handed a guitar, then leaves the stage.
        InteractiveObject guitar = new GameObject("Guitar").AddComponent<InteractiveObject>();
        guitar.Attributes.Add(GameEnums.eAttributes.MUSIC_INSTRUMENT);
        // Ken already plays the drum and now holds the guitar, which carries MUSIC_INSTRUMENT, in
        // both hands. His removal is then expected to leave the band event STOPPED.
        band.ProcessObjectInHandsAdded("BOTH", ken, guitar);
        band.ProcessObjectRemoved(ken);
        Assert.Equal(BaseEventInteraction.eStatus.STOPPED, band.Status);
    }
}

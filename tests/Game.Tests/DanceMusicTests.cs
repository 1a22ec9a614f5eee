/*
 * Drives dance-floor and laser-machine components through the test engine loop and checks their
 * music and motion over time. Each test builds its objects by hand and sets private fields by
 * reflection where needed. It triggers the component once, advances EngineLoop by fixed steps and
 * then asserts. The music test works through the shared AudioManager.Instance.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestScene;

/// <summary>
/// Tests in the Engine collection run one after another rather than in parallel, since they share
/// engine singletons such as AudioManager.Instance.
/// </summary>
[Collection("Engine")]
public class DanceMusicTests : EngineTest
{
    [Fact]
    public void DanceMusicThatDropsOutIsRestartedAndStillEndsOnTheScratchWhenTheFloorStops()
    {
        GameServices services = GameScene();
        Room room = new GameObject("Room").AddComponent<Room>();
        Program.Fill(room, room.transform, 0);
        services.HouseService.Rooms.Add(room);
        CDADanceFloorState state = new GameObject("DanceFloor").AddComponent<CDADanceFloorState>();
        state.StateId = eProcessorStateID.CDA_DANCE_FLOOR;
        CarpetDanceArenaContext context = state.gameObject.AddComponent<CarpetDanceArenaContext>();
        Program.Fill(context, context.transform, 0);
        CDAObjectAccessor floor = context.ObjectAccessor;
        floor.DanceFloorAnimationAnchorComponents.Add(new GameObject("Anchor1").AddComponent<CharacterAnimationAnchorComponent>());
        floor.DanceFloorAnimationAnchorComponents.Add(new GameObject("Anchor2").AddComponent<CharacterAnimationAnchorComponent>());
        // The floor controller's private pattern data is cleared to null by reflection, so the
        // floor runs with no pattern.
        typeof(DanceFloorController).GetField("m_PatternData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(floor.DanceFloorController, null);

        context.SetCurrentState(eProcessorStateID.CDA_DANCE_FLOOR);
        // Stopping the loop right after the state starts stands for the music dropping out; the
        // 1.5 s that follow (15 steps of 0.1 s) give the state time to start it again.
        AudioManager.Instance.StopLooping3DSFX("DanceFloorMusic", state.gameObject);
        EngineLoop.Run(0.1f, 15);
        Assert.True(AudioManager.Instance.IsLooping3DSFXPlaying("DanceFloorMusic", state.gameObject));

        // Ending the state must still leave the looping handler's end source holding the scratch
        // clip, even though the music was restarted in between.
        state.OnEnd();
        LoopingSFX3DHandler music = floor.DanceFloorController.GetComponentInChildren<LoopingSFX3DHandler>();
        Assert.Equal("BDH_DJ_Scratch_End", music.EndAudioSource.clip.name);
    }

    [Fact]
    public void ALaserShowStoppedDuringItsFanLeavesTheFocalPointAtItsStartHeight()
    {
        LaserMachineTapComponent lasers = new GameObject("LaserMachine").AddComponent<LaserMachineTapComponent>();
        Transform focalPoint = new GameObject("FocalPoint").transform;
        // The focal point is a fresh object at the origin, so its start height is 0.
        SetDeclared(lasers, "m_FocalPointAnchor", focalPoint);
        SetDeclared(lasers, "m_LineRenderersParent", lasers.transform);
        ((List<LaserMachineTapComponent.LaserSequenceData>)GetDeclared(lasers, "m_LaserSequences")).Add(new LaserMachineTapComponent.LaserSequenceData
            { m_Rotate = false, m_FocalPointSequence = LaserMachineTapComponent.eFocalPointSequence.VerticalFan, m_Duration = 4f });
        lasers.Initialize(lasers.gameObject.AddComponent<InteractiveObject>());

        // The first tap starts the 4 s fan, and the second tap, half a second in, stops it;
        // another half second passes before the height is checked to three decimal places.
        lasers.OnTapped();
        EngineLoop.Run(0.1f, 5);
        lasers.OnTapped();
        EngineLoop.Run(0.1f, 5);
        Assert.Equal(0f, focalPoint.position.y, 3);
    }

    [Fact]
    public void AnOscillatingLaserShowSwingsItsBeamsBackAfterTheirFirstTurn()
    {
        LaserMachineTapComponent lasers = new GameObject("LaserMachine").AddComponent<LaserMachineTapComponent>();
        SetDeclared(lasers, "m_FocalPointAnchor", new GameObject("FocalPoint").transform);
        SetDeclared(lasers, "m_LineRenderersParent", lasers.transform);
        ((List<LaserMachineTapComponent.LaserSequenceData>)GetDeclared(lasers, "m_LaserSequences")).Add(new LaserMachineTapComponent.LaserSequenceData
            { m_Rotate = false, m_RotationSequence = LaserMachineTapComponent.eRotationSequence.Oscillate, m_Duration = 6f });
        lasers.Initialize(lasers.gameObject.AddComponent<InteractiveObject>());

        // 60 degrees one way over the first second and 240 back over the next four end at 180; half a second into
        // the last 60 degrees one way it stands near 210.
        lasers.OnTapped();
        // 110 steps of 0.05 s reach the 5.5 s traced in the comment above, still inside the 6 s
        // sequence.
        EngineLoop.Run(0.05f, 110);
        Assert.InRange(lasers.transform.localEulerAngles.z, 200f, 220f);
    }
}

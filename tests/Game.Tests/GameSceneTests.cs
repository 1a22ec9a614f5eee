/*
 * Sets up the game scene's services by reflection and checks three behaviours: a lamp toggled by
 * two centred taps, a looping sound in the second room that is filtered and lowers the music, and
 * a chained camera auto-scroll that reports both ends. Room places four limit transforms for one
 * room. GameScene creates each listed service on its own child and fills it. It then puts the
 * camera at z -10, with rooms spanning -5 to 5 and 5 to 15 on x.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class GameSceneTests : EngineTest
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;

    private static Room Room(float left, float right)
    {
        Room room = new GameObject("Room").AddComponent<Room>();
        // Left and right limits take x from the arguments at y 0, while bottom and top are fixed
        // at y -5 and 5; Room(-5f, 5f) therefore spans 10 by 10 around the origin.
        foreach ((string field, float x, float y) in new[] { ("m_LeftLimit", left, 0f), ("m_RightLimit", right, 0f), ("m_BottomLimit", 0f, -5f), ("m_TopLimit", 0f, 5f) })
        {
            Transform limit = new GameObject(field).transform;
            limit.position = new Vector3(x, y, 0f);
            Set(room, field, limit);
        }
        return room;
    }

    // The game scene's services that taps and sounds go through, as the loader fills them: the game camera 10 units
    // before the origin, in the first of two rooms side by side.
    private static GameServices GameScene()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 3);
        GameObject scene = new GameObject("GameServices");
        // The root stays inactive until every service field is set, so the services' startup runs
        // with their fields in place.
        scene.SetActive(false);
        GameServices services = scene.AddComponent<GameServices>();
        foreach (string field in new[] { "m_InteractionManager", "m_CameraInteractiveObjectService", "m_InteractiveObjectManagerService", "m_HouseService", "m_RestockingService" })
        {
            FieldInfo info = typeof(GameServices).GetField(field, Fields);
            GameObject holder = new GameObject(info.FieldType.Name);
            holder.transform.SetParent(scene.transform);
            info.SetValue(services, holder.AddComponent(info.FieldType));
            Program.Fill(info.GetValue(services), holder.transform, 0);
        }
        scene.SetActive(true);
        services.CameraInteractiveObjectService.transform.position = new Vector3(0f, 0f, -10f);
        services.HouseService.Rooms.AddRange(new[] { Room(-5f, 5f), Room(5f, 15f) });
        return GameServices.Instance;
    }

    private static void Touch(TouchPhase phase)
    {
        // Each call sets a single touch at the screen's centre and steps one frame, so that the
        // input is read in that frame.
        Input.SetTouches(new Touch { position = new Vector2(Screen.width / 2f, Screen.height / 2f), phase = phase });
        EngineLoop.Step(1f / 30f);
    }

    [Fact]
    public void ATapOnALampTurnsItOnAndTheNextOff()
    {
        GameServices services = GameScene();
        // The scene's tap solver, which the loader knows only by the field's base type.
        Set(Get(services.InteractionManagerService, "m_SolversHandler"), "m_TapSolver", services.gameObject.AddComponent<TapSolver>());
        GameObject lamp = new GameObject("Lamp");
        lamp.SetActive(false);
        lamp.AddComponent<BoxCollider>();
        InteractiveObject lampObject = lamp.AddComponent<InteractiveObject>();
        LampTapComponent light = lamp.AddComponent<LampTapComponent>();
        Program.Fill(lampObject, lamp.transform, 0);
        Program.Fill(light, lamp.transform, 0);
        Set(lampObject, "m_IsTappable", true);
        Set(lampObject, "m_InteractiveComponents", new List<BaseInteractiveComponent> { lamp.AddComponent<InteractableComponent>(), light });
        GameObject beam = ((Transform)Get(light, "m_BeamContainer")).gameObject;
        services.InteractionManagerService.Init();
        List<string> exceptions = new List<string>();
        // Exceptions logged during the taps are collected, so the test fails on them and not only
        // on the beam state.
        Application.LogCallback onLog = (message, stackTrace, type) => { if (type == LogType.Exception) exceptions.Add(message); };
        Application.logMessageReceived += onLog;
        lamp.SetActive(true);

        List<bool> lit = new List<bool>();
        for (int tap = 0; tap < 2; tap++)
        {
            Touch(TouchPhase.Began);
            Touch(TouchPhase.Ended);
            // Clearing the touches and stepping once more lets the tap finish before the beam is
            // read.
            Input.SetTouches();
            EngineLoop.Step(1f / 30f);
            lit.Add(beam.activeSelf);
        }
        Application.logMessageReceived -= onLog;

        Assert.Empty(exceptions);
        Assert.Equal(new[] { true, false }, lit);
    }

    [Fact]
    public void ALoopingSoundInAnotherRoomIsMuffledAndLowersTheMusicNearIt()
    {
        GameScene();
        OpenGameSceneView<GameSceneView>();
        AudioService audio = ApplicationServices.Instance.AudioService;

        // The sound sits at x 7, inside the second room (5 to 15), while the camera is in the
        // first room.
        LoopingSFX3DHandler pool = audio.Play3DLoopingSFXAtPosition(null, AudioManager.eSfxType.SFX, new Vector3(7f, 0f, 0f), "BDH_Patio_Pool_Amb", "BDH_Patio_Pool_Amb", "BDH_Patio_Faucet_END", "BathtubAmbienceSFX", AudioService.IN_GAME_3D_SFX_DATA);
        EngineLoop.Run(0.1f, 10);

        // A 2000 Hz low-pass cutoff and a music volume of 0.1 are the expected results for a sound
        // playing in another room.
        Assert.Equal(2000f, pool.LoopingAudioSource.GetComponent<AudioLowPassFilter>().cutoffFrequency);
        Assert.Equal(0.1f, AudioManager.Instance.MusicVolume, 3);
    }

    [Fact]
    public void AnAutoScrollStartedWhenAnotherEndsAlsoReportsItsEnd()
    {
        GameServices services = GameScene();
        CameraInteractiveObjectService camera = services.CameraInteractiveObjectService;
        camera.InteractiveComponents.Add(new GameObject("CameraTouchArea").AddComponent<CameraInteractiveComponent>());
        camera.InitService();
        // Limits at x -20 and 20 keep both scroll targets, 10 and 0, in range.
        Set(camera, "m_LeftLimitPosition", new Vector3(-20f, 0f, -10f));
        Set(camera, "m_RightLimitPosition", new Vector3(20f, 0f, -10f));
        bool secondDone = false;

        // The second scroll starts from the first one's end callback, and 300 frames at 1/30 s
        // give ten seconds for both to finish.
        camera.AutoScrollToPosition(new Vector3(10f, 0f, 0f), () => camera.AutoScrollToPosition(Vector3.zero, () => secondDone = true, true), true);
        EngineLoop.Run(1f / 30f, 300);

        Assert.True(secondDone);
    }
}

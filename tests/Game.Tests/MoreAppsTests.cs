/*
 * Checks that opening the more apps list from the in-game button pauses the voiceover, and that
 * closing it resumes the voiceover. After the launch scene, a filled game scene view is loaded
 * without its flow controller, and a clip plays on the voiceover manager's audio source. The
 * opening and finished events each record whether that source is playing, so the expected record
 * is false, then true.
 */
using System.Collections.Generic;
using System.Reflection;
using TelraTia.MoreApps;
using TelraTia.Voiceovers;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MoreAppsTests : EngineTest
{
    [Fact]
    public void TappingMoreAppsInTheGameScenePausesItsVoiceWhileTheListIsOpenAndResumesItWhenItCloses()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 10);
        // The game scene's view, without its flow controller (the house is scene content).
        GameSceneView view = new GameObject("GameSceneView").AddComponent<GameSceneView>();
        Program.Fill(view, view.transform, 0);
        TestScene.Set(view, "m_FlowController", null);
        view.OnViewLoaded(new Dictionary<string, object>());
        // A voice line playing on the voiceover manager's source.
        VoiceoverManager.Instance.Resume();
        AudioSource voice = VoiceoverManager.Instance.GetComponent<AudioSource>();
        // 44100 samples at 44100 Hz on one channel make a one-second clip.
        voice.clip = AudioClip.Create("VO", 44100, 1, 44100, false);
        voice.Play();
        List<bool> playing = new List<bool>();
        MoreAppsManager.Instance.OnMoreAppsOpening += () => playing.Add(voice.isPlaying);
        MoreAppsManager.Instance.OnMoreAppsFinished += () => playing.Add(voice.isPlaying);
        Transform hud = new GameObject("Hud").transform;
        MoreAppsManager.Instance.ShowMoreAppsButton(GameConstants.MORE_APPS_INGAME, "Prefabs/MoreApps/MoreAppsButtonInGame", hud);

        hud.GetComponentInChildren<UIButton>().OnButtonFire();

        Assert.Equal(new[] { false, true }, playing);
    }
}

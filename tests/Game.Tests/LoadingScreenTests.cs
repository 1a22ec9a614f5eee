/*
 * Exercises the loading screen service after the launch scene: a cleanup house transition with
 * added dots, the game scene's music waiting for the loading screen outro, and a snapped white
 * screen cutting a fade out. Content the scene would serialize is supplied by filling components
 * or by adding to private lists through reflection. Time moves only through the engine loop's
 * steps, so each check follows a set number of frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestScene;

[Collection("Engine")]
public class LoadingScreenTests : EngineTest
{
    [Fact]
    public void TheCleanUpScreensDotsTakeTurnsBeingBig()
    {
        LaunchScene();
        LoadingScreenService loading = ApplicationServices.Instance.LoadingScreenService;
        LoadingScreenService.WallpaperLane lane = new LoadingScreenService.WallpaperLane();
        // One filled wallpaper lane goes into the service's private list, and three plain dots go
        // into its icon list below, so the transition has content to animate.
        Program.Fill(lane, loading.transform, 0);
        ((List<LoadingScreenService.WallpaperLane>)Field(typeof(LoadingScreenService), "m_WallpaperLanes").GetValue(loading)).Add(lane);
        List<AlriLix> dots = (List<AlriLix>)Field(typeof(LoadingScreenService), "m_LoadingIconDots").GetValue(loading);
        for (int i = 0; i < 3; i++)
            dots.Add(new GameObject("Dot").AddComponent<AlriLix>());

        loading.PlayHouseTransitionIntro(isCleanup: true);
        EngineLoop.Run(0.1f, 20);
        Assert.Equal(LoadingScreenService.eLoadingStatus.CLEANUP_LOADING, loading.CurrentLoadingStatus);
        // After two seconds, exactly one of the three dots is at full scale, which is what taking
        // turns means here.
        Assert.Single(dots, d => d.transform.localScale == Vector3.one);
    }

    [Fact]
    public void TheHouseOpenedFromTheMainMenuStartsItsMusicOnceTheLoadingScreenIsGone()
    {
        Program.BuildLaunchScene();
        EngineLoop.Run(1f / 30f, 10);
        // The game scene's content as its scene would load it: the view, the services, the camera on floor 0. The
        // flow controller stays out (its Init loads the house's art), so the outro it would play is played below.
        System.Action<Scene, LoadSceneMode> onLoaded = (scene, mode) =>
        {
            GameObject root = new GameObject(scene.name);
            // Setting the scene property by reflection places the root in the scene that has just
            // loaded rather than the active one.
            typeof(GameObject).GetProperty("scene").SetValue(root, scene);
            GameSceneView view = root.AddComponent<GameSceneView>();
            Program.Fill(view, root.transform, 0);
            Field(typeof(GameSceneView), "m_FlowController").SetValue(view, null);
            GameServices services = root.AddComponent<GameServices>();
            Program.Fill(services, root.transform, 0);
            Floor floor = root.AddComponent<Floor>();
            floor.Init(root.AddComponent<FloorData>());
            Field(typeof(CameraInteractiveObjectService), "m_CurrentFloor").SetValue(services.CameraInteractiveObjectService, floor);
        };
        SceneManager.sceneLoaded += onLoaded;
        FlowManager.Instance.TriggerAction("PLAY");
        EngineLoop.Run(1f / 30f, 5);
        // The handler is removed right after the load so that later scene loads in the suite do
        // not build this content again.
        SceneManager.sceneLoaded -= onLoaded;
        Assert.Equal("GameScene", FlowManager.Instance.CurrentView.name);
        // Music must still be off while the loading screen stands; the outro played below is what
        // has to start it.
        Assert.False(AudioManager.Instance.IsPlayingMusic);

        ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenOutro();
        EngineLoop.Run(0.1f, 15);
        Assert.True(AudioManager.Instance.IsPlayingMusic);
    }

    [Fact]
    public void ASnappedWhiteScreenCuttingAFadeOutShortStaysUp()
    {
        LaunchScene();
        LoadingScreenService loading = ApplicationServices.Instance.LoadingScreenService;
        Renderer white = (Renderer)Get(loading, "m_FakeLoadingScreenRenderer");

        // The fade out runs for three 0.1 s frames before the fade in, called with true, cuts it.
        loading.PlayWhiteScreenFadeOut(false);
        EngineLoop.Run(0.1f, 3);
        loading.PlayWhiteScreenFadeIn(true);
        EngineLoop.Run(0.1f, 15);

        Assert.True(white.enabled);
        // Full opacity after another 1.5 s shows that the cut fade out did not go on lowering the
        // alpha.
        Assert.Equal(1f, white.material.color.a);
        Assert.Equal(LoadingScreenService.eLoadingStatus.WHITE_SCREEN_LOADING, loading.CurrentLoadingStatus);
    }
}

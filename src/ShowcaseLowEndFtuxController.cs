/*
 * Drives the low-end first-time intro on the main menu: it stages the house and a spawned
 * character, plays an intro clip on an animator, then moves into the kitchen's game scene.
 * Initialize must run first, because it wires the three timers to their callbacks and snaps the
 * camera to its intro anchor. StartSequence then prepares the scene, and two seconds later
 * PlayFTUXSequence starts the timers and the clip. The timers, ticked from Update, fire the
 * character's wave, the loading-screen intro and finally the scene change.
 */
using Pelsavia.LifeEvents;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;
using static Pelsavia.LifeEvents.LifeEvent;

public class ShowcaseLowEndFtuxController : MonoBehaviour
{
    protected const float FTUX_TIME = 8f;

    /// <summary>
    /// Life events listed here swap the main menu track; any other active event falls back to the
    /// default track in GetMainMenuMusic.
    /// </summary>
    private static readonly Dictionary<LifeEventID, string> LIFE_EVENT_TO_MAIN_MENU_MUSIC_DICTIONARY = new Dictionary<LifeEventID, string>()
    {
        { LifeEventID.CANDLE_NIGHT, "BDH_Music_MainMenuWinter" },
    };

    [SerializeField]
    protected ShowcaseRoom m_KitchenRoom = default;
    [SerializeField]
    private List<GameObject> m_ElementsToHide = default;
    [SerializeField]
    protected Transform m_CameraFTUXAnchor = default;
    [SerializeField]
    protected Transform m_Camera = default;
    [SerializeField]
    protected Transform m_BarbieSpawnAnchor = default;
    [SerializeField]
    protected Animator m_Animator = default;
    [SerializeField]
    protected AnimationClip m_FTUXClip = default;
    [SerializeField]
    protected Light m_CharacterMainLight = default;
    [SerializeField]
    protected Renderer m_HighResHouseFront = default;

    protected Timer m_FTUXTimer = new Timer(FTUX_TIME, false);
    /// <summary>
    /// Built one second shorter than FTUX_TIME (8 - 1 = 7 s), so with these durations the
    /// loading-screen intro begins one second before the main timer would end.
    /// </summary>
    protected Timer m_FTUXTimerFade = new Timer(FTUX_TIME - 1, false);
    protected Timer m_FTUXTimerBarbieWave = new Timer(3f, false);

    protected InteractiveObject m_SpawnedBarbie = default;
    protected CharacterComponent m_SpawnedBarbieCharacterComponent = default;

    private PlayableGraph m_PlayableGraph = default;

    protected void Update()
    {
        m_FTUXTimer.Update();
        m_FTUXTimerFade.Update();
        m_FTUXTimerBarbieWave.Update();
    }

    /// <summary>
    /// Stops each timer and detaches its callback before dropping it, so no timer can call back
    /// into this destroyed component.
    /// </summary>
    protected void OnDestroy()
    {
        m_FTUXTimer.Stop();
        m_FTUXTimer.m_OnDone -= OnFTUXRotationDone;
        m_FTUXTimer = null;

        m_FTUXTimerFade.Stop();
        m_FTUXTimerFade.m_OnDone -= Fade;
        m_FTUXTimerFade = null;

        m_FTUXTimerBarbieWave.Stop();
        m_FTUXTimerBarbieWave.m_OnDone -= BarbieWave;
        m_FTUXTimerBarbieWave = null;

        m_ElementsToHide.Clear();
        m_ElementsToHide = null;
    }

    public void Initialize(ShowcaseHouse showcaseHouse, UITouchHandler touchHandler)
    {
        m_FTUXTimer.m_OnDone += OnFTUXRotationDone;
        m_FTUXTimer.IsHandlingPauseManager = true;

        m_FTUXTimerFade.m_OnDone += Fade;

        m_FTUXTimerBarbieWave.IsHandlingPauseManager = true;
        m_FTUXTimerBarbieWave.m_OnDone += BarbieWave;

        m_Camera.position = m_CameraFTUXAnchor.position;
        m_Camera.rotation = m_CameraFTUXAnchor.rotation;
    }

    public void StartSequence(bool snap = false)
    {
        m_HighResHouseFront.gameObject.SetActive(true);

        for (int i = 0; i < m_ElementsToHide.Count; i++)
        {
            m_ElementsToHide[i].SetActive(false);
        }

        // The character is parented to the spawn anchor with zero local position and rotation, so
        // it appears exactly at the anchor's pose.
        m_SpawnedBarbie = CharacterData.InstantiateCharacter(GameEnums.eCharacters.RALVOVIK);
        m_SpawnedBarbieCharacterComponent = m_SpawnedBarbie.GetInteractiveComponent<CharacterComponent>();
        m_SpawnedBarbieCharacterComponent.IsTrayCharacter = true;
        m_SpawnedBarbie.Initialize();
        m_SpawnedBarbieCharacterComponent.SetAsUICharacter();
        m_SpawnedBarbie.transform.parent = m_BarbieSpawnAnchor;
        m_SpawnedBarbie.transform.localPosition = Vector3.zero;
        m_SpawnedBarbie.transform.localEulerAngles = Vector3.zero;

        CharacterComponent characterComponent = m_SpawnedBarbie.GetInteractiveComponent<CharacterComponent>();
        characterComponent.SetLighting(LightEncoderHelper.EncodeLightDirection(m_CharacterMainLight), LightEncoderHelper.EncodeLightColor(m_CharacterMainLight));
        characterComponent.CharacterCustomizations.UpdateShadowStatus(UnityEngine.Rendering.ShadowCastingMode.Off);

        TryPlayMainMenuMusic(true);

        DelayCall.BySeconds(2f, PlayFTUXSequence, string.Empty);
    }

    protected void PlayFTUXSequence()
    {
        VOController.PlayVoiceOver("FTUX_INTRO_MM_SEQUENCE");
        m_FTUXTimer.Start();
        m_FTUXTimerFade.Start();

        m_FTUXTimerBarbieWave.Start();

        // Destroys any graph left from an earlier run before creating a new one, so replaying the
        // sequence does not leave an extra graph alive.
        ClearPlayableGraph();
        m_PlayableGraph = PlayableGraph.Create();
        // GameTime mode makes the clip advance with scaled game time, so changing the time scale
        // slows or pauses the animation too.
        m_PlayableGraph.SetTimeUpdateMode(DirectorUpdateMode.GameTime);

        // The output binds the graph to m_Animator and the clip playable is its only source, so
        // the clip drives that animator directly instead of its controller.
        AnimationPlayableOutput playableOutput = AnimationPlayableOutput.Create(m_PlayableGraph, "FTUXAnimation", m_Animator);
        AnimationClipPlayable clipPlayable = AnimationClipPlayable.Create(m_PlayableGraph, m_FTUXClip);
        playableOutput.SetSourcePlayable(clipPlayable);
        m_PlayableGraph.Play();
        m_PlayableGraph.Play();

        m_FTUXTimer.Start(m_FTUXClip.length);
    }

    protected void OnFTUXRotationDone()
    {
        // Ends the intro: the spawned character is destroyed and the kitchen room loads its game
        // scene through the PLAY flow action.
        m_SpawnedBarbie.StartDestruction();
        m_KitchenRoom.GoToGameScene();
    }

    protected void Fade()
    {
        ApplicationServices.Instance.LoadingScreenService.PlayLoadingScreenIntro();
    }

    protected void BarbieWave()
    {
        m_SpawnedBarbieCharacterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.WAVE_ALT, true);
    }

    protected void TryPlayMainMenuMusic(bool crossfade)
    {
        string musicToPlay = GetMainMenuMusic();
        AudioManager.Instance.SetMusicAsLooping(true);
        AudioManager.Instance.PlayMusic(musicToPlay, crossfade, GameConstants.AudioVolumes.MAIN_MENU_MUSIC_VOLUME);
    }

    private void ClearPlayableGraph()
    {
        // A default PlayableGraph is not valid, so the first call finds nothing to destroy.
        if (m_PlayableGraph.IsValid())
        {
            m_PlayableGraph.Destroy();
        }
    }

    /// <summary>
    /// Looks up the active life event ID in the music table and returns the default main menu track
    /// when the ID has no entry.
    /// </summary>
    private string GetMainMenuMusic()
    {
        LifeEventID currentLifeEventID = ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;
        if (LIFE_EVENT_TO_MAIN_MENU_MUSIC_DICTIONARY.ContainsKey(currentLifeEventID))
        {
            return LIFE_EVENT_TO_MAIN_MENU_MUSIC_DICTIONARY[currentLifeEventID];
        }
        return "BDH_Music_MainMenu";
    }
}

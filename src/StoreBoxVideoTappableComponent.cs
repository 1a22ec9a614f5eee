/*
 * Drives a tappable video box through a state machine kept in m_VideoStoreBoxState. In
 * READY_TO_PLAY the play icon, still frame and title are shown. A tap while the box is currently
 * seen moves to PLAY and starts the video, its voiceover and its sound effect. The end of
 * playback, the store button or a pause during an ad attempt moves to DETAIL_STILL_FRAME, and its
 * timer returns the box to READY_TO_PLAY. Losing focus, losing main-box status or an interrupted
 * voiceover resets straight to READY_TO_PLAY. Each visual has one tween field, so a newer call
 * kills the older tween before its completion callback can run.
 */
using UnityEngine;
using DG.Tweening;
using Landano.Advertisements;
using TelraTia.Extensions;
using TelraTia.Videos;
using TelraTia.Videos.VideoResources;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;

/// <summary>
/// Interactive component for tapping store box videos (TV videos).
/// </summary>
public class StoreBoxVideoTappableComponent : BaseTapComponent
{
    #region Fields, Properties and Enumerators

    public enum eVideoStoreBoxState
    {
        NONE,
        READY_TO_PLAY,
        PLAY,
        DETAIL_STILL_FRAME
    }

    // Constants
    protected const float PLAY_ICON_SCALE_DURATION = 0.3f;
    /// <summary>
    /// Lifetime handed to m_DetailStillFrameTimer. The detail still frame stays this long before
    /// OnDetailStillFrameTimerDone returns the box to READY_TO_PLAY.
    /// </summary>
    protected const float STILL_FRAME_DURATION = 5f;
    protected const string MOVIES_SUB_FOLDER = "/StoreBoxesMovies";

    // Serialized private members
    [SerializeField]
    protected string m_PackName;
    [SerializeField]
    protected string m_StreamingAssetVideoName;
    [SerializeField]
    protected RalvovikStoreBox m_RalvovikStoreBox;
    [SerializeField]
    protected AlriLix m_PlayIcon;
    [SerializeField]
    protected GameObject m_StillFrame;
    [SerializeField]
    protected GameObject m_DetailStillFrame;
    [SerializeField]
    protected Transform m_TitleTransform;
    [SerializeField]
    protected BaseTapComponent m_StoreButtonTapComponent;
    [SerializeField]
    protected LandanoVideoPlayer m_LandanoVideoPlayer;
    [SerializeField]
    protected VideoResource m_Resource;
    [SerializeField]
    protected UnityEngine.Video.VideoPlayer m_UnityVideoPlayer;

    // Protected members
    protected eVideoStoreBoxState m_VideoStoreBoxState;
    protected Timer m_DetailStillFrameTimer = new Timer(STILL_FRAME_DURATION);
    protected Tweener m_PlayIconTweener;
    protected Tweener m_StillFrameAnimationTweener;
    protected Tweener m_DetailStillFrameAnimationTweener;
    protected Tweener m_TitleTweener;
    /// <summary>
    /// Scale the play icon had at Initialize. ShowPlayButton grows the icon back to it, so an
    /// authored scale other than one is kept.
    /// </summary>
    protected Vector3 m_InitialPlayIconScale;
    protected bool m_IsVideoFileValid;
    protected string m_SfxName;
    /// <summary>
    /// True when the tier system rates video playback LOW. Such devices skip the video on tap and
    /// go straight to the detail still frame.
    /// </summary>
    protected bool m_IsLowEnd;

    #endregion

    #region Properties

    public RalvovikStoreBox RalvovikStoreBox
    {
        get { return m_RalvovikStoreBox; }
    }

    #endregion

    #region Unity API

    /// <summary>
    /// Kills every tween so that none calls back into this component. It then detaches from the
    /// box, player and button events, stops audio and silences the timer.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_PlayIconTweener != null)
        {
            m_PlayIconTweener.Kill();
            m_PlayIconTweener = null;
        }

        if (m_StillFrameAnimationTweener != null)
        {
            m_StillFrameAnimationTweener.Kill();
            m_StillFrameAnimationTweener = null;    
        }

        if (m_DetailStillFrameAnimationTweener != null)
        {
            m_DetailStillFrameAnimationTweener.Kill();
            m_DetailStillFrameAnimationTweener = null;
        }

        if (m_TitleTweener != null)
        {
            m_TitleTweener.Kill();
            m_TitleTweener = null;
        }

        if (m_RalvovikStoreBox != null)
        {
            m_RalvovikStoreBox.m_OnDeactivatedAsMainBox -= OnBoxDeactivatedAsMainBox;
        }

        if (m_LandanoVideoPlayer != null)
        {
            m_LandanoVideoPlayer.PlaybackCompleted -= OnVideoCompleted;
        }

        if (m_StoreButtonTapComponent != null)
        {
            m_StoreButtonTapComponent.m_OnTapped -= OnStoreButtonTapped;
        }

        StopAudio();

        m_DetailStillFrameTimer.Stop();
        // Clearing m_OnDone as well as stopping the timer keeps a late completion from resetting a
        // destroyed component.
        m_DetailStillFrameTimer.m_OnDone = null;
    }

    protected override void Update()
    {
        base.Update();

        // The timer is advanced from this Update, which also checks for an ad-driven pause on
        // every frame.
        m_DetailStillFrameTimer.Update();

        UpdateVideoPauseBehaviour();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Pausing only stops the players and leaves the state unchanged, unlike losing focus,
        // which resets the whole box.
        if(pauseStatus)
        {
            StopVideo();
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if(!hasFocus)
        {
            // Focus loss performs the same full reset as OnBoxDeactivatedAsMainBox and
            // OnVOInterrupted.
            m_VideoStoreBoxState = eVideoStoreBoxState.READY_TO_PLAY;
            StopVideo();
            StopAudio();
            HideDetailStillFrame();
            ShowStillFrame();
            ShowPlayButton();
            ShowTitle();
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes the video tappable component.
    /// </summary>
    /// <param name="interactiveObject"></param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_IsLowEnd = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.VIDEO_PLAYBACK) == BDHTierSystemService.eFeatureStatus.LOW;

        // Captured before any hide tween can shrink the icon, and before ShowPlayButton below
        // reads it.
        m_InitialPlayIconScale = m_PlayIcon.transform.localScale;

        if (m_LandanoVideoPlayer != null)
        {
            m_LandanoVideoPlayer.PlaybackCompleted += OnVideoCompleted;
        }

        m_DetailStillFrameTimer.IsHandlingPauseManager = true;
        m_DetailStillFrameTimer.m_OnDone = OnDetailStillFrameTimerDone;

        // The store button's tap goes to OnStoreButtonTapped, which jumps to DETAIL_STILL_FRAME
        // whatever the current state.
        m_StoreButtonTapComponent.m_OnTapped += OnStoreButtonTapped;
        // The sound effect name is derived once from the video asset name and reused by PlayAudio
        // and StopAudio.
        m_SfxName = m_StreamingAssetVideoName.AssetNameToEnum();

        // Initial
        m_VideoStoreBoxState = eVideoStoreBoxState.READY_TO_PLAY;
        // The initial visuals match READY_TO_PLAY, the same set that OnDetailStillFrameTimerDone
        // restores.
        ShowPlayButton();
        ShowStillFrame();
        HideDetailStillFrame();
        ShowTitle();
    }

    /// <summary>
    /// Called when store box is tapped.
    /// </summary>
    public override void OnTapped()
    {
        base.OnTapped();

        // Taps while playing, while in the detail still frame, or while the box is not currently
        // seen only run base.OnTapped.
        if (m_VideoStoreBoxState == eVideoStoreBoxState.READY_TO_PLAY && m_RalvovikStoreBox.IsCurrentlySeen)
        {
            Telemetry.Upsell_Video_Viewed(m_PackName);

            // Low-end path: there is no player, no audio and no VideoService notice.
            // OnVideoCompleted is called directly, so the tap lands in DETAIL_STILL_FRAME with the
            // timer running.
            if (m_IsLowEnd)
            {
                HidePlayButton();
                OnVideoCompleted(m_Resource);
            }
            else
            {
                if (!GameServices.IsInstanceNull && GameServices.Instance.VideoService != null)
                {
                    // Registering this box before OnStoreBoxStarted lets the service stop any TV
                    // playback, and later call DeactivateAsMainBox on this box when a TV starts.
                    GameServices.Instance.VideoService.StoreBox = this;
                    GameServices.Instance.VideoService.OnStoreBoxStarted();
                }

                // Removing the handler before adding it keeps exactly one subscription, however
                // many times the video is started.
                m_RalvovikStoreBox.m_OnDeactivatedAsMainBox -= OnBoxDeactivatedAsMainBox;
                m_RalvovikStoreBox.m_OnDeactivatedAsMainBox += OnBoxDeactivatedAsMainBox;

                // The state is set before playback starts, so UpdateVideoPauseBehaviour sees PLAY
                // from the next frame.
                m_VideoStoreBoxState = eVideoStoreBoxState.PLAY;

                m_LandanoVideoPlayer.Play(m_Resource);
                PlayAudio();

                HidePlayButton();
                HideStillFrame();
                HideTitle();
            }
        }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Callback when playback has compeleted.
    /// </summary>
    /// <param name="videoResource">The video resource.</param>
    protected void OnVideoCompleted(VideoResource videoResource)
    {
        // Shared end of playback, reached from the player's completion event, from the low-end tap
        // and from an ad-driven pause.
        m_VideoStoreBoxState = eVideoStoreBoxState.DETAIL_STILL_FRAME;
        StopVideo();
        ShowInfoPane();
        // Starting the timer here begins the STILL_FRAME_DURATION countdown back to READY_TO_PLAY.
        m_DetailStillFrameTimer.Start();
    }

    /// <summary>
    /// Called when store button is tapped.
    /// </summary>
    protected void OnStoreButtonTapped()
    {
        // Unlike OnVideoCompleted, this also hides the play icon, because it can run from
        // READY_TO_PLAY, where the icon is shown. Audio is not stopped here.
        m_VideoStoreBoxState = eVideoStoreBoxState.DETAIL_STILL_FRAME;
        HidePlayButton();
        StopVideo();
        ShowInfoPane();
        m_DetailStillFrameTimer.Start();
    }

    /// <summary>
    /// Shows the detail frame and title together and leaves the still frame and play icon to the
    /// caller.
    /// </summary>
    protected void ShowInfoPane()
    {
        ShowDetailStillFrame();
        ShowTitle();
    }

    /// <summary>
    /// Called when box is deselected as main box.
    /// </summary>
    /// <param name="ralvovikStoreBox">The store box.</param>
    protected void OnBoxDeactivatedAsMainBox(RalvovikStoreBox ralvovikStoreBox)
    {
        // Resets to READY_TO_PLAY. Audio and both players stop, the detail frame folds away, and
        // the still frame, play icon and title come back.
        m_VideoStoreBoxState = eVideoStoreBoxState.READY_TO_PLAY;
        StopAudio();
        StopVideo();
        HideDetailStillFrame();
        ShowStillFrame();
        ShowPlayButton();
        ShowTitle();
    }

    /// <summary>
    /// Shows the play button.
    /// </summary>
    protected void ShowPlayButton()
    {
        // The renderer is turned back on first because OnPlayIconHidden switches it off. Killing
        // the old tween also stops a pending hide from switching it off later.
        m_PlayIcon.MeshRenderer.enabled = true;

        if (m_PlayIconTweener != null)
        {
            m_PlayIconTweener.Kill();
        }

        m_PlayIconTweener = m_PlayIcon.transform.DOScale(m_InitialPlayIconScale, PLAY_ICON_SCALE_DURATION).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Hides the play button.
    /// </summary>
    protected void HidePlayButton()
    {
        if (m_PlayIconTweener != null)
        {
            m_PlayIconTweener.Kill();
        }

        // Ease.InBack shrinks the icon to zero over PLAY_ICON_SCALE_DURATION, and the renderer is
        // disabled only once the tween completes.
        m_PlayIconTweener = m_PlayIcon.transform.DOScale(Vector3.zero, PLAY_ICON_SCALE_DURATION).SetEase(Ease.InBack).OnComplete(OnPlayIconHidden);
    }

    /// <summary>
    /// Callback when play icon is fully hidden.
    /// </summary>
    protected void OnPlayIconHidden()
    {
        m_PlayIcon.MeshRenderer.enabled = false;
    }

    /// <summary>
    /// Shows the still frame.
    /// </summary>
    protected void ShowStillFrame()
    {
        m_StillFrame.SetActive(true);
        if (m_StillFrameAnimationTweener != null)
        {
            m_StillFrameAnimationTweener.Kill();
        }
        // Opens in two 0.1 tweens: X first, then Y in OnStillFrameXScaledUp. From a hidden frame
        // at X 0 and Y 0.03, X grows from 0 to 1, then Y from 0.03 to 1, taking 0.2 in all.
        m_StillFrameAnimationTweener = m_StillFrame.transform.DOScaleX(1f, 0.1f).SetEase(Ease.InOutQuad).OnComplete(OnStillFrameXScaledUp);
    }

    /// <summary>
    /// Callback when X scale is fully up.
    /// </summary>
    protected void OnStillFrameXScaledUp()
    {
        if (m_StillFrameAnimationTweener != null)
        {
            m_StillFrameAnimationTweener.Kill();
        }
        m_StillFrameAnimationTweener = m_StillFrame.transform.DOScaleY(1f, 0.1f).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// Hides the still frame.
    /// </summary>
    protected void HideStillFrame()
    {
        if (m_StillFrameAnimationTweener != null)
        {
            m_StillFrameAnimationTweener.Kill();
        }
        // Closes in reverse. Y falls to 0.03 so that a thin line remains, then
        // OnStillFrameYReduced takes X to 0 and the object is deactivated.
        m_StillFrameAnimationTweener = m_StillFrame.transform.DOScaleY(0.03f, 0.1f).SetEase(Ease.InOutQuad).OnComplete(OnStillFrameYReduced);
    }

    /// <summary>
    /// Callback after Y sca;e is fully reduced.
    /// </summary>
    protected void OnStillFrameYReduced()
    {
        if (m_StillFrameAnimationTweener != null)
        {
            m_StillFrameAnimationTweener.Kill();
        }
        m_StillFrameAnimationTweener = m_StillFrame.transform.DOScaleX(0, 0.1f).SetEase(Ease.InOutQuad).OnComplete(OnStillFrameHidden);
    }

    /// <summary>
    /// Callback when still frame is hidden.
    /// </summary>
    protected void OnStillFrameHidden()
    {
        m_StillFrame.SetActive(false);
    }

    /// <summary>
    /// Shows the detail still frame.
    /// </summary>
    protected void ShowDetailStillFrame()
    {
        // Uses the same two-step open and close as the still frame, on its own tween field, so
        // both frames can animate at once.
        m_DetailStillFrame.SetActive(true);
        if (m_DetailStillFrameAnimationTweener != null)
        {
            m_DetailStillFrameAnimationTweener.Kill();
        }
        m_DetailStillFrameAnimationTweener = m_DetailStillFrame.transform.DOScaleX(1f, 0.1f).SetEase(Ease.InOutQuad).OnComplete(OnDetailStillFrameXScaledUp);
    }

    /// <summary>
    /// Callback when X scale of the detail still frame is fully up.
    /// </summary>
    protected void OnDetailStillFrameXScaledUp()
    {
        if (m_DetailStillFrameAnimationTweener != null)
        {
            m_DetailStillFrameAnimationTweener.Kill();
        }
        m_DetailStillFrameAnimationTweener = m_DetailStillFrame.transform.DOScaleY(1f, 0.1f).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// Hides the detail still frame.
    /// </summary>
    protected void HideDetailStillFrame()
    {
        if (m_DetailStillFrameAnimationTweener != null)
        {
            m_DetailStillFrameAnimationTweener.Kill();
        }
        m_DetailStillFrameAnimationTweener = m_DetailStillFrame.transform.DOScaleY(0.03f, 0.1f).SetEase(Ease.InOutQuad).OnComplete(OnDetailStillFrameYReduced);
    }

    /// <summary>
    /// Callback when Y scale is fully reduced.
    /// </summary>
    protected void OnDetailStillFrameYReduced()
    {
        if (m_DetailStillFrameAnimationTweener != null)
        {
            m_DetailStillFrameAnimationTweener.Kill();
        }
        m_DetailStillFrameAnimationTweener = m_DetailStillFrame.transform.DOScaleX(0, 0.1f).SetEase(Ease.InOutQuad).OnComplete(OnDetailStillFrameHidden);
    }

    /// <summary>
    /// Callback when detail still frame is hidden.
    /// </summary>
    protected void OnDetailStillFrameHidden()
    {
        m_DetailStillFrame.SetActive(false);
    }

    /// <summary>
    /// Callback when detail still frame timer is done.
    /// </summary>
    protected void OnDetailStillFrameTimerDone()
    {
        // Timer expiry returns the box to READY_TO_PLAY. The voiceover and sound effect are not
        // stopped here.
        m_VideoStoreBoxState = eVideoStoreBoxState.READY_TO_PLAY;
        HideDetailStillFrame();
        ShowStillFrame();
        ShowPlayButton();
        ShowTitle();
    }

    /// <summary>
    /// Shows the title.
    /// </summary>
    protected void ShowTitle()
    {
        if (m_TitleTweener != null)
        {
            m_TitleTweener.Kill();
        }

        // The title is activated before it grows, since HideTitle deactivates it once the shrink
        // ends.
        m_TitleTransform.gameObject.SetActive(true);
        m_TitleTweener = m_TitleTransform.DOScale(1f, 0.2f).SetEase(Ease.InOutQuad);
    }

    /// <summary>
    /// Hides the title.
    /// </summary>
    protected void HideTitle()
    {
        if (m_TitleTweener != null)
        {
            m_TitleTweener.Kill();
        }

        m_TitleTweener = m_TitleTransform.DOScale(0f, 0.2f).SetEase(Ease.InOutQuad).OnComplete(OnTitleHidden);
    }

    /// <summary>
    /// Callback when title is hidden.
    /// </summary>
    protected void OnTitleHidden()
    {
        m_TitleTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the vo and sfx audio.
    /// </summary>
    protected void PlayAudio()
    {
        // m_PackName is the key into BOX_TO_VO_GAME_SCENE for the voiceover. OnVODone and
        // OnVOInterrupted receive its end or its interruption.
        VOController.PlayVoiceOver(GameConstants.StoreVOConstants.BOX_TO_VO_GAME_SCENE[m_PackName], OnVODone, 0f, string.Empty, OnVOInterrupted);
        AudioManager.Instance.PlaySFX(m_SfxName);
        // Music is suppressed with this component as the owner, and StopAudio and OnVODone remove
        // the same entry.
        ApplicationServices.Instance.AudioService.AddSuppressMusicObject(this);
    }

    /// <summary>
    /// Stops the vo and sfx audio.
    /// </summary>
    protected void StopAudio()
    {
        // Each step checks its manager instance, so StopAudio can run from OnDestroy or on focus
        // loss when an instance is already gone.
        if (!SingletonComponent<VoiceoverManager>.IsInstanceNull)
        {
            VOController.CancelVO(GameConstants.StoreVOConstants.BOX_TO_VO_GAME_SCENE[m_PackName]);
        }

        if (!AudioManager.IsInstanceNull)
        {
            AudioManager.Instance.StopSFX(m_SfxName);
        }

        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.AudioService != null)
        {
            ApplicationServices.Instance.AudioService.RemoveSupporessMusicObject(this);
        }
    }

    /// <summary>
    /// Callback on vo done.
    /// </summary>
    /// <param name="voiceoverResource">The clip resource that was stopped.</param>
    protected void OnVODone(VoiceoverResource voiceoverResource)
    {
        // A finished voiceover only lifts the music suppression, and the video keeps playing.
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.AudioService != null)
        {
            ApplicationServices.Instance.AudioService.RemoveSupporessMusicObject(this);
        }
    }

    /// <summary>
    /// Callback on vo interrupted.
    /// </summary>
    /// <param name="voiceoverResource">The clip resource that was interrupted.</param>
    protected void OnVOInterrupted(VoiceoverResource voiceoverResource)
    {
        // An interrupted voiceover resets the whole box, video included.
        m_VideoStoreBoxState = eVideoStoreBoxState.READY_TO_PLAY;
        StopVideo();
        StopAudio();
        HideDetailStillFrame();
        ShowStillFrame();
        ShowPlayButton();
        ShowTitle();
    }

    /// <summary>
    /// Updates the video pause behaviour.
    /// </summary>
    protected void UpdateVideoPauseBehaviour()
    {
        if (PauseManager.IsInstanceNull)
        {
            return;
        }

        // Only in PLAY, and only while paused during an ad attempt, is the video treated as
        // finished. OnVideoCompleted changes the state, so this fires once per playback.
        if(PauseManager.Instance.IsPaused && m_VideoStoreBoxState == eVideoStoreBoxState.PLAY && AdvertisementHelper.IsAttemptingToShowAd)
        {
            OnVideoCompleted(m_Resource);
        }
    }

    /// <summary>
    /// Stops both player fields together. Every path that ends or resets playback goes through
    /// here.
    /// </summary>
    private void StopVideo()
    {
        m_LandanoVideoPlayer.Stop();
        m_UnityVideoPlayer.Stop();
    }

    #endregion
}

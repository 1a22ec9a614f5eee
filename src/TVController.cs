/*
 * Controls a TV screen: its on/off state, its behaviour (weather or DVD), and a DOTween scale
 * animation of the screen anchor, and it notifies subscribers on each power change. A tap toggles
 * power and then blocks further switching until a cooldown timer of SCREEN_WAIT_TIME finishes and
 * OnTimerDone allows switching again. When the DVD player turns on, the TV powers up if it is off
 * and switching is allowed. Every DVD player change also sets the behaviour to DVD or WEATHER.
 * Turning on reports to the video service and starts DVD playback if a disc is in, and turning off
 * stops that playback.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TVController : MonoBehaviour
{
    public enum eTVBehaviour
    {
        WEATHER,
        DVD
    }

    private const float ANIMATION_TIME = 0.3f;
    private const float SCREEN_WAIT_TIME = 2.0f;
    /// <summary>
    /// The on scale is full size. The off scale squashes the anchor to zero width and 0.05 height.
    /// </summary>
    private static readonly Vector2 ON_SCALE = Vector2.one;
    private static readonly Vector2 OFF_SCALE = new Vector2(0.0f, 0.05f);

    [SerializeField]
    private DVDPlayerController m_DVDPlayerController;

    /* REFERENCES */
    [SerializeField]
    private Transform m_AnimationAnchor;
    /* END REFERENCES */

    private Sequence m_Sequence;
    /// <summary>
    /// Defaults to WEATHER, the enum's first value, until the DVD player reports a change.
    /// </summary>
    private eTVBehaviour m_CurrentBehaviour;
    /// <summary>
    /// Starts on, which matches the ScaleUp that Awake plays.
    /// </summary>
    private bool m_IsOn = true;
    private bool m_CanSwitch = true;
    private Timer m_Timer = new Timer(SCREEN_WAIT_TIME, false);
    /* END CLASS MEMBERS */

    /* EVENTS */
    private event Action<bool> m_OnTVStatusChanged;
    /// <summary>
    /// The add accessor removes the handler before adding it, so subscribing the same handler twice
    /// still calls it once per change.
    /// </summary>
    public event Action<bool> OnTVStatusChanged
    {
        add
        {
            m_OnTVStatusChanged -= value;
            m_OnTVStatusChanged += value;
        }

        remove
        {
            m_OnTVStatusChanged -= value;
        }
    }
    /* END EVENTS */

    /* GETTERS/SETTERS */
    public bool IsOn
    {
        get { return m_IsOn; }
    }

    public eTVBehaviour CurrentBehaviour
    {
        get { return m_CurrentBehaviour; }
    }

    public GameEnums.eVideoType CurrentVideoType
    {
        // Reads the DVD player's selection directly, so callers need a DVD player assigned.
        get { return m_DVDPlayerController.SelectedVideoType; }
    }
    /* END GETTERS/SETTERS */

    /* LIFECYCLE METHODS */
    private void Awake()
    {
        /* COMPONENTS */
        if (m_DVDPlayerController != null)
        {
            m_DVDPlayerController.OnPlayerStatusChanged += OnDVDPlayerStatusChanged;
        }
        /* END COMPONENTS */

        /* TRANSFORM */
        if (m_AnimationAnchor != null)
        {
            // Starts collapsed so that the ScaleUp at the end of Awake animates the screen open.
            m_AnimationAnchor.localScale = new Vector3(OFF_SCALE.x, OFF_SCALE.y, 1);
        }
        /* END TRANSFORM */

        /* OTHERS */
        m_Timer.m_OnDone += OnTimerDone;

        if (!GameServices.IsInstanceNull && GameServices.Instance.VideoService != null)
        {
            GameServices.Instance.VideoService.RegisterTVController(this);
        }
        /* END OTHERS */

        ScaleUp();
    }

    private void Update()
    {
        if (m_Timer != null)
        {
            m_Timer.Update();
        }
    }

    private void OnDestroy()
    {
        if (m_DVDPlayerController != null)
        {
            m_DVDPlayerController.OnPlayerStatusChanged -= OnDVDPlayerStatusChanged;
        }

        if (m_Timer != null)
        {
            m_Timer.Stop();
            // Clears the callback and drops the timer; the null check in Update then skips
            // ticking.
            m_Timer.m_OnDone = null;
            m_Timer = null;
        }

        if (!GameServices.IsInstanceNull && GameServices.Instance.VideoService != null)
        {
            GameServices.Instance.VideoService.UnregisterTVController(this);
        }
    }
    /* END LIFECYCLE METHODS */

    /* PUBLIC METHODS */
    public void OnTVTapped()
    {
        // m_CanSwitch makes taps during the cooldown do nothing.
        if (m_CanSwitch)
        {
            if (m_IsOn)
            {
                TurnOff();
            }
            else
            {
                TurnOn();
            }

            m_CanSwitch = false;
            m_Timer.Start();
        }
    }

    /// <summary>
    /// Turns off without touching m_CanSwitch or the timer, so it ignores the tap cooldown.
    /// </summary>
    public void StopPlayback()
    {
        TurnOff();
    }
    /* END PUBLIC METHODS */

    /* PRIVATE METHODS */
    private void KillTweens()
    {
        if (m_Sequence != null)
        {
            // Kill(false) stops the tween without jumping to its end values, so the next animation
            // starts from the current scale.
            m_Sequence.Kill(false);
            m_Sequence = null;
        }
    }

    private void TurnOn()
    {
        KillTweens();

        // The state is set before subscribers are notified, so handlers that read IsOn see the new
        // value.
        m_IsOn = true;
        InvokeOnTVStatusChanged();

        ScaleUp();

        if (!GameServices.IsInstanceNull && GameServices.Instance.VideoService != null)
        {
            GameServices.Instance.VideoService.OnTVVideoStarted(this);
        }

        if (m_DVDPlayerController != null && m_DVDPlayerController.HasDVD)
        {
            m_DVDPlayerController.StartAnimation();
            m_DVDPlayerController.StartPlayback();
        }
    }

    private void TurnOff()
    {
        KillTweens();

        m_IsOn = false;
        InvokeOnTVStatusChanged();

        ScaleDown();

        if (m_DVDPlayerController != null && m_DVDPlayerController.HasDVD)
        {
            m_DVDPlayerController.StopAnimation();
            m_DVDPlayerController.StopPlayback();
        }
    }

    private void InvokeOnTVStatusChanged()
    {
        if (m_OnTVStatusChanged != null)
        {
            m_OnTVStatusChanged(m_IsOn);
        }
    }

    /* ANIMATION */
    private void ScaleUp()
    {
        // Opens width first, then height, for 0.6 in total. ScaleDown reverses the order, so the
        // screen folds to a thin line before closing.
        m_Sequence = DOTween.Sequence();
        m_Sequence
            .Append(m_AnimationAnchor.DOScaleX(ON_SCALE.x, ANIMATION_TIME))
            .Append(m_AnimationAnchor.DOScaleY(ON_SCALE.y, ANIMATION_TIME))
            .OnComplete(KillTweens);
    }

    private void ScaleDown()
    {
        m_Sequence = DOTween.Sequence();
        m_Sequence
            .Append(m_AnimationAnchor.DOScaleY(OFF_SCALE.y, ANIMATION_TIME))
            .Append(m_AnimationAnchor.DOScaleX(OFF_SCALE.x, ANIMATION_TIME))
            .OnComplete(KillTweens);
    }
    /* END ANIMATION */

    /* EVENT MANAGEMENT */
    private void OnDVDPlayerStatusChanged(bool isDVDPlayerOn)
    {
        // DVD activity can only turn the TV on, never off. TurnOn notifies subscribers before the
        // behaviour is updated below.
        if (isDVDPlayerOn && !m_IsOn && m_CanSwitch)
        {
            m_CanSwitch = false;
            m_Timer.Start();
            TurnOn();
        }

        m_CurrentBehaviour = isDVDPlayerOn ? eTVBehaviour.DVD : eTVBehaviour.WEATHER;
    }

    private void OnTimerDone()
    {
        m_CanSwitch = true;
        // Resets the timer so the next Start runs the full cooldown.
        m_Timer.Reset();
    }
    /* END EVENT MANAGEMENT */
    /* END PRIVATE METHODS */
}

/*
 * Holds a dropped character on the toilet behind a door. Once a character is accepted, the door is
 * told to close, and the start of that close starts a timer of m_DoorOpenTime. The timer marks the
 * toilet occupied and locks both the door and the character against interaction. When it finishes,
 * the door reopens and both become interactive again. The door-close subscription is added per
 * drop and removed once used, when the timer ends, and at teardown.
 */
using UnityEngine;

public class ToiletAnimationAnchorComponent : CharacterAnimationAnchorComponent
{

    #region CONSTANTS
    /// <summary>
    /// Duration passed to the timer's Start; the timer is built with 0 and gets its real duration
    /// only there.
    /// </summary>
    private const float m_DoorOpenTime = 3;
    #endregion

    #region VARIABLES
    #region MANAGER REFERENCES
    [SerializeField]
    private TapRotateOpenComponent m_Door;
    #endregion
    #region OTHER VARIABLES
    private bool m_IsOccupied;
    private Timer m_DoorTimer = new Timer(0, false);
    #endregion
    #endregion

    #region PROPERTIES
    public bool IsOccupied
    {
        get { return m_IsOccupied; }
    }
    #endregion

    #region MONO BEHAVIOR
    private void Update()
    {
        base.Update();
        if (m_DoorTimer != null)
        {
            m_DoorTimer.Update();
        }
    }
    #endregion

    #region OVERRIDEN METHODS
    #region INITIALIZATION
    public override void InitializeDependencies()
    {
        base.InitializeDependencies();

        m_DoorTimer.IsHandlingPauseManager = true;
        m_DoorTimer.m_OnDone += OnTimerDone;
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        if (m_Door != null)
        {
            m_Door.m_OnCloseStarted -= StartTimer;
        }

        m_DoorTimer.m_OnDone -= OnTimerDone;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_Door != null)
        {
            m_Door.m_OnCloseStarted -= StartTimer;
        }

        m_DoorTimer.m_OnDone -= OnTimerDone;
    }
    #endregion

    protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
    {
        bool canGrabCharacter = base.OnCharacterDropped(interactiveObject);
        if (canGrabCharacter)
        {
            // Subscribing just before SetOpenState(false, ...) lets the close that this call
            // begins trigger StartTimer.
            m_Door.m_OnCloseStarted += StartTimer;
            m_Door.SetOpenState(false, false);
            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Bath_Toilet", AudioService.IN_GAME_3D_SFX_DATA);
        }

        return canGrabCharacter;
    }
    #endregion

    #region METHODS
    private void StartTimer(bool isSnappingClosed)
    {
        // Unsubscribes first so that a later close of the door does not restart the timer.
        m_Door.m_OnCloseStarted -= StartTimer;

        m_DoorTimer.Start(m_DoorOpenTime);
        m_IsOccupied = true;
        m_Door.InteractiveObject.IsTappable = false;
        m_Character.IsInteractable = false;
    }
    private void OnTimerDone()
    {
        m_Door.SetOpenState(true, false);
        m_IsOccupied = false;
        m_Door.InteractiveObject.IsTappable = true;
        m_Character.IsInteractable = true;

        m_Door.m_OnCloseStarted -= StartTimer;
    }




    #endregion

}

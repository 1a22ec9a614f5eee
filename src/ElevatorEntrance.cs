/*
 * Drives an elevator's main door and a smaller pet door on the same landing, tweening each between
 * anchor transforms and tracking each door's state in its own enum field. Init wires taps from
 * floor buttons, from both sets of door tap components and from interaction blockers, and hooks a
 * timer that closes the main door once it has stayed open long enough; Update ticks that timer
 * every frame. All four open and close methods share one sequence field, so starting any door move
 * kills whatever move was running. Completion callbacks set the final states and raise the public
 * events, and OnDestroy removes what Init subscribed.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Pelsavia.LifeEvents;

public class ElevatorEntrance : MonoBehaviour 
{
    //-------------------------------------------------------------
	// Variables
	//-------------------------------------------------------------
    public enum eDoorsState
    {
        NONE
        ,OPENED
        ,CLOSED
        ,OPENING
        ,CLOSING
    }
    
    /// <summary>
    /// Pairs a tappable button object with the floor index that is handed to the elevator service
    /// when that button is tapped.
    /// </summary>
    [Serializable]
    public class ElevatorButton
    {
        public InteractiveObject InteractiveObjectButton = null;
        public int floorDestinationIndex;
    }    
    
	/// <summary>
	/// Length in seconds of every door tween, for both doors and in both directions.
	/// </summary>
	protected const float       OPEN_DURATION               = 0.75f;
    /// <summary>
    /// Seconds the main door stays fully open before the timer's callback closes it with an
    /// animation.
    /// </summary>
    protected const float       DOOR_OPENED_TIMER_DURATION   = 5.0f;

    /// <summary>
    /// Main-door events: Opening and Closing fire when an animated move starts, and Opened and
    /// Closed fire when it finishes; snapped moves raise none of them.
    /// </summary>
    public System.Action        m_OnDoorOpened              = null;
    public System.Action        m_OnDoorClosed              = null;
    public System.Action        m_OnDoorOpening             = null;
    public System.Action        m_OnDoorClosing             = null;

    /// <summary>
    /// Pet-door events are raised only by OpenPuppyDoor, ClosePuppyDoor and their completions;
    /// main-door moves that also carry the pet door raise only the main-door events.
    /// </summary>
    public System.Action        m_OnPuppyDoorOpened         = null;
    public System.Action        m_OnPuppyDoorClosed         = null;
    public System.Action        m_OnPuppyDoorOpening        = null;
    public System.Action        m_OnPuppyDoorClosing        = null;

    /// <summary>
    /// Buttons subscribed in Init; OnDestroy clears and nulls this list, so neither it nor the
    /// ElevatorButtons property is usable after destruction.
    /// </summary>
    [Header("Elevator Entrance - Buttons")]
    [SerializeField]
    protected List<ElevatorButton> m_ElevatorButtons        = null;

    /// <summary>
    /// The main door is moved in world space to its anchors' positions, while the pet door is moved
    /// in local space.
    /// </summary>
    [Header("Elevator Entrance - Elevator Door")]
    [SerializeField]
    protected Transform         m_ElevatorDoor              = null;
    [SerializeField]
    protected Transform         m_ElevatorDoorOpenedAnchor  = null;
    [SerializeField]
    protected Transform         m_ElevatorDoorClosedAnchor  = null;
    /// <summary>
    /// Both main-door tap components feed the same toggle handler, and either one may be left
    /// unassigned.
    /// </summary>
    [SerializeField]
    protected BaseTapComponent  m_DoorTapComponent          = null;
	[SerializeField]
	protected BaseTapComponent  m_DoorTapComponentFront     = null;

	[Header("Elevator Entrance - Puppy Door")]
    [SerializeField]
    protected Transform         m_PuppyDoor                 = null;
    /// <summary>
    /// The pet-door anchors' local positions are copied into the door's local position, so the door
    /// lines up with them only when the anchors share the door's parent.
    /// </summary>
    [SerializeField]
    protected Transform         m_PuppyDoorOpenedAnchor     = null;
    [SerializeField]
    protected Transform         m_PuppyDoorClosedAnchor     = null;
    [SerializeField]
    protected BaseTapComponent  m_PuppyDoorTapComponent     = null;
	[SerializeField]
	protected BaseTapComponent  m_PuppyDoorTapComponentFront= null;

    /// <summary>
    /// Blockers whose block event reopens a closed or closing main door, provided touches are being
    /// handled at that moment.
    /// </summary>
    [Header("Blockers")]
    [SerializeField]
    protected List<InteractionBlocker> m_InteractionBlockersThatOpenDoors = new List<InteractionBlocker>();

	/// <summary>
	/// The single tween slot for all door moves; killing it before each new move keeps two
	/// sequences from driving the same transforms at once.
	/// </summary>
	protected Sequence          m_DoorSequence              = null;
    
    protected eDoorsState       m_DoorsState                = eDoorsState.CLOSED;
    protected eDoorsState       m_PuppyDoorsState           = eDoorsState.CLOSED;

    /// <summary>
    /// Built with a fixed duration; Init hooks its completion to CloseDoors, OnDoorOpened and the
    /// snapped open start it, and OnDoorClosed resets it.
    /// </summary>
    protected Timer             m_DoorOpenedTimer           = new Timer( DOOR_OPENED_TIMER_DURATION );

    /// <summary>
    /// Volume written into the custom audio data for the pet door's open and close sounds.
    /// </summary>
    private readonly float      PUPPY_DOOR_SFX_VOLUME       = 0.25f;

    //-------------------------------------------------------------
	// Properties
	//-------------------------------------------------------------
    public eDoorsState DoorsState
    {
        get { return m_DoorsState; }
    }
    public eDoorsState PuppyDoorState
    {
        get { return m_PuppyDoorsState; }
    }
    /// <summary>
    /// Returns the live list itself, which becomes null once OnDestroy has run.
    /// </summary>
    public List<ElevatorButton> ElevatorButtons {
        get { return m_ElevatorButtons; }
    }

    //-------------------------------------------------------------
	// MonoBehaviour
	//-------------------------------------------------------------
	protected void OnDestroy()
	{
        // Clearing the events here, and the timer callback and sequence below, stops anything from
        // firing into listeners after this object is destroyed.
        m_OnDoorOpened      = null;
        m_OnDoorClosed      = null;
        m_OnDoorOpening     = null;
        m_OnDoorClosing     = null;

        m_OnPuppyDoorOpened     = null;
        m_OnPuppyDoorClosed     = null;
        m_OnPuppyDoorOpening    = null;
        m_OnPuppyDoorClosing    = null;

		if ( m_DoorSequence != null )
		{
			m_DoorSequence.Kill();
			m_DoorSequence = null;
		}

        if( m_DoorTapComponent != null )
        {
            m_DoorTapComponent.m_OnTapped -= OnElevatorDoorTapped;
        }

        if( m_DoorTapComponentFront != null )
        {
            m_DoorTapComponentFront.m_OnTapped -= OnElevatorDoorTapped;
        }

        if( m_PuppyDoorTapComponent != null )
        {
            m_PuppyDoorTapComponent.m_OnTapped -= OnPuppyDoorTapped;
        }

        if( m_PuppyDoorTapComponentFront != null )
        {
            m_PuppyDoorTapComponentFront.m_OnTapped -= OnPuppyDoorTapped;
        }

        foreach( var elevatorButton in m_ElevatorButtons )
        {
            // Button taps were subscribed with lambdas that cannot be removed with -=, so the
            // component's whole m_OnTapped delegate is cleared, which also drops any other
            // subscriber on it.
            BaseTapComponent _contextInteractiveComponent = elevatorButton.InteractiveObjectButton.GetInteractiveComponent<BaseTapComponent>();
            if( _contextInteractiveComponent != null )
            {
                _contextInteractiveComponent.m_OnTapped = null;
            }

            elevatorButton.InteractiveObjectButton = null;
        }
        m_ElevatorButtons.Clear();
        m_ElevatorButtons = null;

        m_DoorOpenedTimer.m_OnDone = null;

        // Removes the handler added in Init; the blocker list itself is left as it is.
        for ( int i = 0; i < m_InteractionBlockersThatOpenDoors.Count; ++i )
        {
            m_InteractionBlockersThatOpenDoors[i].m_OnBlockAction -= OnBlockerBlockingObject;
        }
    }

    protected void Update ()
    {
        // Advances the auto-close countdown each frame; nothing else in this class ticks the
        // timer.
        m_DoorOpenedTimer.Update();
    }

    //-------------------------------------------------------------
	// Methods
	//-------------------------------------------------------------
    public void Init(int currentFloorIndex)
    {
        // Each tap closure captures its own button, because a C# foreach variable is fresh for
        // every iteration, so each button passes its own floor index when tapped.
        foreach(ElevatorButton elevatorButton in m_ElevatorButtons )
        {
            elevatorButton.InteractiveObjectButton.Initialize();

            BaseTapComponent _contextInteractiveComponent = elevatorButton.InteractiveObjectButton.GetInteractiveComponent<BaseTapComponent>();
            if( _contextInteractiveComponent != null )
            {
                _contextInteractiveComponent.m_OnTapped += ()=>{ OnElevatorButtonTapped( elevatorButton.floorDestinationIndex );};
            }
        }

        // Subscriptions are additive, so Init is meant to run once per instance; a second call
        // would attach every handler again.
        if( m_DoorTapComponent != null )
        {
            m_DoorTapComponent.m_OnTapped += OnElevatorDoorTapped;
        }

        if( m_DoorTapComponentFront != null )
        {
            m_DoorTapComponentFront.m_OnTapped += OnElevatorDoorTapped;
        }

        if( m_PuppyDoorTapComponent != null )
        {
            m_PuppyDoorTapComponent.m_OnTapped += OnPuppyDoorTapped;
        }

        if( m_PuppyDoorTapComponentFront != null )
        {
            m_PuppyDoorTapComponentFront.m_OnTapped += OnPuppyDoorTapped;
        }

        m_DoorOpenedTimer.IsHandlingPauseManager = true;
        // When the open period runs out, the main door closes with an animation, which also raises
        // the closing and closed events.
        m_DoorOpenedTimer.m_OnDone               = ()=>{
                                                            CloseDoors(false);
                                                        };

        for ( int i = 0; i < m_InteractionBlockersThatOpenDoors.Count; ++i )
        {
            m_InteractionBlockersThatOpenDoors[i].m_OnBlockAction += OnBlockerBlockingObject;
        }
    }

    /// <summary>
    /// The blocked object itself is ignored. The method returns early unless the door is CLOSED or
    /// CLOSING, so an opening or open door is left alone, while a closing door is reversed mid-move
    /// because OpenDoors kills the closing sequence.
    /// </summary>
    protected void OnBlockerBlockingObject( InteractiveObject interactiveObject )
    {
        if( m_DoorsState != eDoorsState.CLOSED && m_DoorsState != eDoorsState.CLOSING )
        {
            return;
        }

        // OnElevatorButtonTapped turns touch handling off, so blockers cannot reopen the door
        // after a floor change has begun; the first check covers a missing TouchManager.
        if( !TouchManager.IsInstanceNull && TouchManager.Instance.IsHandlingTouches )
        {
            OpenDoors(false);
        }
    }

    /// <summary>
    /// A snapped open jumps straight to OPENED and starts the timer itself, because no completion
    /// callback will run; an animated open sets OPENING and leaves the rest to OnDoorOpened.
    /// </summary>
    public void OpenDoors( bool snap )
    {
        // DOTween's Kill does not complete the tween by default, so the old sequence's OnComplete
        // never fires and the state set below is the only one that counts.
        if ( m_DoorSequence != null )
		{
			m_DoorSequence.Kill();
			m_DoorSequence = null;
		}

        if( snap )
        {
            m_DoorsState = eDoorsState.OPENED;
            // Opening the main door also shuts the pet door, snapped here and tweened in the other
            // branch.
            m_PuppyDoorsState = eDoorsState.CLOSED;

            m_ElevatorDoor.transform.position = m_ElevatorDoorOpenedAnchor.position;
            m_PuppyDoor.transform.localPosition = m_PuppyDoorClosedAnchor.localPosition;
			m_DoorOpenedTimer.Start();
        }
        else
        {
            m_DoorsState = eDoorsState.OPENING;
            m_PuppyDoorsState = eDoorsState.CLOSING;

            m_DoorSequence = DOTween.Sequence();
            // Append followed by Join starts both tweens together, each lasting 0.75 s, so
            // OnComplete fires once, after both have finished.
            m_DoorSequence.Append( m_ElevatorDoor.DOMove( m_ElevatorDoorOpenedAnchor.position, OPEN_DURATION ).SetEase( Ease.InOutQuad ) );
            m_DoorSequence.Join( m_PuppyDoor.DOLocalMove( m_PuppyDoorClosedAnchor.localPosition, OPEN_DURATION).SetEase( Ease.InOutQuad ) );
            m_DoorSequence.OnComplete( OnDoorOpened );

            // Fired right after the sequence is built and before any movement, so listeners see
            // the state as OPENING.
            if( m_OnDoorOpening != null )
            {
                m_OnDoorOpening();
            }

            // The open sound plays only on the animated path; a snapped open is silent.
            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Hall_ElevatorOpen");
        }
    }
    /// <summary>
    /// Mirrors OpenDoors, sending both doors to their closed anchors; the snapped path leaves the
    /// timer untouched, while the animated path resets it in OnDoorClosed.
    /// </summary>
    public void CloseDoors( bool snap )
    {
        if ( m_DoorSequence != null )
		{
			m_DoorSequence.Kill();
			m_DoorSequence = null;
		}

        if( snap )
        {
            m_DoorsState = eDoorsState.CLOSED;
            m_PuppyDoorsState = eDoorsState.CLOSED;

            m_ElevatorDoor.transform.position = m_ElevatorDoorClosedAnchor.position;
            m_PuppyDoor.transform.localPosition = m_PuppyDoorClosedAnchor.localPosition;
        }
        else
        {
            m_DoorsState = eDoorsState.CLOSING;
            m_PuppyDoorsState = eDoorsState.CLOSING;

            m_DoorSequence = DOTween.Sequence();
            m_DoorSequence.Append( m_ElevatorDoor.DOMove( m_ElevatorDoorClosedAnchor.position, OPEN_DURATION).SetEase( Ease.InOutQuad ) );
            // The pet door is carried to its closed anchor as well, so a pet door left open closes
            // together with the main door.
            m_DoorSequence.Join( m_PuppyDoor.DOLocalMove( m_PuppyDoorClosedAnchor.localPosition, OPEN_DURATION).SetEase( Ease.InOutQuad ) );
            m_DoorSequence.OnComplete( OnDoorClosed );

            if( m_OnDoorClosing != null )
            {
                m_OnDoorClosing();
            }

            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Hall_ElevatorClose");
        } 
    }

    /// <summary>
    /// Moves only the pet door and leaves the main-door state as it is; because it shares
    /// m_DoorSequence, any main-door move still running stops where it is.
    /// </summary>
    public void OpenPuppyDoor( bool snap )
    {
        if ( m_DoorSequence != null )
		{
			m_DoorSequence.Kill();
			m_DoorSequence = null;
		}

        if( snap )
        {
            m_PuppyDoorsState = eDoorsState.OPENED;

            // The snapped open places the pet door on its opened anchor's local position, as the
            // animated path does.
            m_PuppyDoor.transform.localPosition = m_PuppyDoorOpenedAnchor.localPosition;
        }
        else
        {
            m_PuppyDoorsState = eDoorsState.OPENING;

            m_DoorSequence = DOTween.Sequence();
            m_DoorSequence.Append( m_PuppyDoor.DOLocalMove( m_PuppyDoorOpenedAnchor.localPosition, OPEN_DURATION).SetEase( Ease.InOutQuad ) );
            m_DoorSequence.OnComplete( OnPuppyDoorOpened );

            if( m_OnPuppyDoorOpening != null )
            {
                m_OnPuppyDoorOpening();
            }
        }

        // The sound plays on both the snapped and the animated path, with custom source data whose
        // volume is then overridden to the pet-door level.
        AudioManager.AudioSourceData _customData        = new AudioManager.AudioSourceData( false, 1.0f, 1.0f, 1.0f, 100.0f, AudioRolloffMode.Linear );
        _customData.m_Volume                            = PUPPY_DOOR_SFX_VOLUME;
		AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Hall_ElevatorOpen", _customData );
    }
    public void ClosePuppyDoor( bool snap )
    {
        if ( m_DoorSequence != null )
		{
			m_DoorSequence.Kill();
			m_DoorSequence = null;
		}

        if( snap )
        {
            m_PuppyDoorsState = eDoorsState.CLOSED;

            // The snapped close copies the anchor's world position, whereas the animated path
            // targets its local position.
            m_PuppyDoor.transform.position = m_PuppyDoorClosedAnchor.position;
        }
        else
        {
            m_PuppyDoorsState = eDoorsState.CLOSING;

            m_DoorSequence = DOTween.Sequence();
            m_DoorSequence.Append( m_PuppyDoor.DOLocalMove( m_PuppyDoorClosedAnchor.localPosition, OPEN_DURATION).SetEase( Ease.InOutQuad ) );
            m_DoorSequence.OnComplete( OnPuppyDoorClosed );

            if( m_OnPuppyDoorClosing != null )
            {
                m_OnPuppyDoorClosing();
            }
        }

        AudioManager.AudioSourceData _customData = new AudioManager.AudioSourceData( false, 1.0f, 1.0f, 1.0f, 100.0f, AudioRolloffMode.Linear );
        _customData.m_Volume = PUPPY_DOOR_SFX_VOLUME;
		AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Hall_ElevatorClose", _customData );
    }

    //-------------------------------------------------------------
	// Callbacks
	//-------------------------------------------------------------   
    protected void OnElevatorButtonTapped( int floorDestinationIndex)
    {
		// Starts the floor change and then shuts input down: touches are cancelled, TouchManager
		// stops handling them, and this frame's buffered tap and drag events are cleared so
		// nothing else reacts to the same tap.
		AudioManager.Instance.TryPlaySFX("BDH_Hall_ElevatorDown");

        GameServices.Instance.ElevatorService.BeginFloorChangeProcess( floorDestinationIndex );

        SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
        GameServices.Instance.InteractionManagerService.ClearBufferforFrame(GameEnums.eInteractionBufferType.TAP);
        GameServices.Instance.InteractionManagerService.ClearBufferforFrame(GameEnums.eInteractionBufferType.DRAG_BEGIN);
        GameServices.Instance.InteractionManagerService.ClearBufferforFrame(GameEnums.eInteractionBufferType.DRAG_MOVED);
        GameServices.Instance.InteractionManagerService.ClearBufferforFrame(GameEnums.eInteractionBufferType.DRAG_END);
    }

    /// <summary>
    /// Completion of an animated open; the countdown starts only here, so the 5 s open period is
    /// measured from full opening rather than from the tap.
    /// </summary>
    protected void OnDoorOpened()
    {
        m_DoorsState = eDoorsState.OPENED;
        m_PuppyDoorsState = eDoorsState.OPENED;

        if( m_OnDoorOpened != null )
        {
            m_OnDoorOpened();
        }

        m_DoorOpenedTimer.Start();
    }
    /// <summary>
    /// Reset, rather than Start, leaves the countdown idle until the next completed opening.
    /// </summary>
    protected void OnDoorClosed()
    {
        m_DoorsState = eDoorsState.CLOSED;
        m_PuppyDoorsState = eDoorsState.CLOSED;

        if( m_OnDoorClosed != null )
        {
            m_OnDoorClosed();
        }

        m_DoorOpenedTimer.Reset();
    }

    /// <summary>
    /// Pet-door completions change only the pet door's state and raise only its events.
    /// </summary>
    protected void OnPuppyDoorOpened()
    {
        m_PuppyDoorsState = eDoorsState.OPENED;

        if( m_OnPuppyDoorOpened != null )
        {
            m_OnPuppyDoorOpened();
        }
    }
    protected void OnPuppyDoorClosed()
    {
        m_PuppyDoorsState = eDoorsState.CLOSED;

        if( m_OnPuppyDoorClosed != null )
        {
            m_OnPuppyDoorClosed();
        }
    }

    /// <summary>
    /// Taps while the door is OPENING or CLOSING fall through both checks, so a moving door cannot
    /// be reversed by tapping it.
    /// </summary>
    protected void OnElevatorDoorTapped()
    {
        if (m_DoorsState == eDoorsState.CLOSED)
        {
            OpenDoors(false);
        }
        else if (m_DoorsState == eDoorsState.OPENED)
        {
            CloseDoors(false);
        } 
    }
    /// <summary>
    /// While the main door is fully open, a pet-door tap closes the main door; otherwise it toggles
    /// the pet door, and taps during a pet-door move are ignored. For example, with the main door
    /// CLOSED and the pet door CLOSED, a tap calls OpenPuppyDoor(false).
    /// </summary>
    protected void OnPuppyDoorTapped()
    {
        if (m_DoorsState == eDoorsState.OPENED)
        {
            OnElevatorDoorTapped();
        }
        else if (m_PuppyDoorsState == eDoorsState.CLOSED)
        {
            OpenPuppyDoor(false);
        }
        else if (m_PuppyDoorsState == eDoorsState.OPENED)
        {
            ClosePuppyDoor(false);
        }
    }

}

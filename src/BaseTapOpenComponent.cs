/*
 * Models a tappable container, such as a lid or door, that moves between closed, closing, opened
 * and opening states and controls the receiving components it covers. Initialize links each
 * surface or stackable receiver back to this component and snaps it to its starting state. After
 * that, taps toggle it once an optional validation callback agrees. Open and Close only set
 * OPENING or CLOSING and fire the start callbacks; TriggerOpenedCallback and TriggerClosedCallback
 * set OPENED or CLOSED, switch item receiving and hide attached objects. Opening also closes every
 * linked tap-open component, so the linked components act as mutually exclusive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseTapOpenComponent : BaseTapComponent
{
    /// <summary>
    /// NONE holds only until Initialize runs, which always moves the state to OPENING or CLOSING.
    /// </summary>
    public enum eOpenComponentState
    {
        NONE,
        CLOSED,
        CLOSING,
        OPENED,
        OPENING
    }

    [SerializeField, Header("Base Tap Open - Properties")]
    protected bool m_IsRoomBound = true;
    [SerializeField]
    protected bool m_CloseOnStart = true;
    [SerializeField]
    protected bool m_HideAttachedObjectWhenClosed = true;
    [SerializeField]
    protected List<BaseInteractiveComponent> m_AffectedReceivingComponents = new List<BaseInteractiveComponent>();
    [SerializeField]
    protected List<BaseTapOpenComponent> m_AffectedTapOpenComponents = new List<BaseTapOpenComponent>();
    [SerializeField]
    protected bool m_GeneratesHeartBalloonOnOpen = true;    

    public Action m_OnOpened;
    public Action m_OnOpenStarted;
    public Action m_OnClosed;
    /// <summary>
    /// Receives the snap flag, so listeners can tell an instant close from an animated one.
    /// </summary>
    public Action<bool> m_OnCloseStarted;
    /// <summary>
    /// Shared by all instances and raised only for non-snapped opens, so the snapped open done by
    /// Initialize is never reported here.
    /// </summary>
    public static Action<BaseTapOpenComponent> m_StaticOnContainerOpened;

    protected eOpenComponentState m_OpenComponentState = eOpenComponentState.NONE;
    Func<bool, bool> m_OnButtonTappedValidationRequest;
    /// <summary>
    /// Stored so that the close-started callback receives the same snap flag the close was
    /// requested with.
    /// </summary>
    bool m_IsSnappingClosed;
    

    /// <summary>
    /// Validator consulted before a tap toggles the component; its argument is true when the tap
    /// would open.
    /// </summary>
    public event Func<bool, bool> OnButtonTappedValidationRequest
    {
        add
        {
            // Removing first makes a repeated add of the same handler a no-op, so a handler is
            // never invoked twice; removing a handler that isn't present does nothing.
            m_OnButtonTappedValidationRequest -= value;
            m_OnButtonTappedValidationRequest += value;
        }
        remove
        {
            m_OnButtonTappedValidationRequest -= value;
        }
    }

    public eOpenComponentState OpenComponentState { get { return m_OpenComponentState; } }

    public List<BaseInteractiveComponent> AffectedReceivingComponents { get { return m_AffectedReceivingComponents; } }
    /// <summary>
    /// True only once fully CLOSED; while CLOSING the attached objects are still visible.
    /// </summary>
    public bool AreAttachedObjectHidden { get { return m_HideAttachedObjectWhenClosed && m_OpenComponentState == eOpenComponentState.CLOSED; } }
    public bool IsRoomBound { get { return m_IsRoomBound; } }
    public bool GeneratesHeartBalloonOnOpen { get { return m_GeneratesHeartBalloonOnOpen; } }    

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clearing the public callbacks drops references to listeners so none of them fire after
        // destruction.
        m_OnOpened = null;
        m_OnOpenStarted = null;
        m_OnClosed = null;
        m_OnCloseStarted = null;
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Each surface or stackable receiver gets a back reference to this component; other
        // receiver types are left untouched.
        for (int i = 0; i < m_AffectedReceivingComponents.Count; ++i)
        {
            if (m_AffectedReceivingComponents[i] is SurfaceComponent)
            {
                (m_AffectedReceivingComponents[i] as SurfaceComponent).BaseTapOpenComponent = this;
            }
            if (m_AffectedReceivingComponents[i] is StackableComponent)
            {
                (m_AffectedReceivingComponents[i] as StackableComponent).BaseTapOpenComponent = this;
            }
        }

        // The start state is applied with snap true, so the static opened event is skipped and
        // close listeners receive true.
        if(m_CloseOnStart)
        {
            Close(true);
        }
        else
        {
            Open(true);
        }
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        m_OnOpened = null;
        m_OnOpenStarted = null;
        m_OnClosed = null;
        m_OnCloseStarted = null;
    }

    public override void OnTapped()
    {
        base.OnTapped();

        // With no validator subscribed, every tap is accepted.
        bool isInteractionValid = true;
        if (m_OnButtonTappedValidationRequest != null)
        {
            // A CLOSED or CLOSING container asks with true; OPENED, OPENING or NONE asks with
            // false.
            bool setToOpen = m_OpenComponentState == eOpenComponentState.CLOSING || m_OpenComponentState == eOpenComponentState.CLOSED;
            // With several validators subscribed, a multicast Func returns only the last handler's
            // result.
            isInteractionValid = m_OnButtonTappedValidationRequest.Invoke(setToOpen);
        }

        if (isInteractionValid)
        {
            // A tap during an animation reverses it: OPENING is closed, CLOSING is opened.
            if (m_OpenComponentState == eOpenComponentState.OPENED || m_OpenComponentState == eOpenComponentState.OPENING)
            {
                Close(false);
            }
            else
            {
                Open(false);
            }

            // Runs after the toggle, so it receives the new state; for example, tapping an OPENED
            // lid leaves it CLOSING and plays the close sound.
            PlayTapSFX(m_OpenComponentState);
        }
    }

    /// <summary>
    /// Public way to set the state from a boolean; animated by default.
    /// </summary>
    public void SetOpenState(bool setToOpen, bool snap = false)
    {
        if (setToOpen)
        {
            Open(snap);
        }
        else
        {
            Close(snap);
        }
    }

    public virtual void Close()
    { }

    protected virtual void Open(bool snap)
    {
        // Only OPENING is set here; receivers keep refusing items until TriggerOpenedCallback sets
        // OPENED.
        m_OpenComponentState = eOpenComponentState.OPENING;
        if (m_OnOpenStarted != null)
        {
            m_OnOpenStarted();
        }

        for (int i = 0; i < m_AffectedTapOpenComponents.Count; ++i)
        {
            m_AffectedTapOpenComponents[i].Close(snap);
        }

        // Attached objects are revealed at the start of opening, whereas on closing they stay
        // visible until CLOSED.
        if(m_HideAttachedObjectWhenClosed)
        {
            for (int i = 0; i < m_AffectedReceivingComponents.Count; ++i)
            {
                if (m_AffectedReceivingComponents[i] is SurfaceComponent)
                {
                    (m_AffectedReceivingComponents[i] as SurfaceComponent).ShowAllAttachedObjects();
                }
                if (m_AffectedReceivingComponents[i] is StackableComponent)
                {
                    (m_AffectedReceivingComponents[i] as StackableComponent).ShowAllAttachedObjects();
                }
            }
        }

        if (!snap)
        {
            if (m_StaticOnContainerOpened != null)
            {
                m_StaticOnContainerOpened (this);
            }
        }
    }

    protected virtual void Close(bool snap)
    {
        m_IsSnappingClosed = snap;
        // Receivers stop accepting items at the start of closing, not at its end.
        m_OpenComponentState = eOpenComponentState.CLOSING;

        for (int i = 0; i < m_AffectedReceivingComponents.Count; ++i)
        {
            m_AffectedReceivingComponents[i].IsReceivingItems = false;
        }
        
        if (m_OnCloseStarted != null)
        {
            m_OnCloseStarted(m_IsSnappingClosed);
        }
    }

    protected virtual void StopAnimation()
    { }

    /// <summary>
    /// Finishes opening: sets OPENED, lets every receiver accept items again, then raises
    /// m_OnOpened.
    /// </summary>
    protected virtual void TriggerOpenedCallback()
    {
        m_OpenComponentState = eOpenComponentState.OPENED;

        for (int i = 0; i < m_AffectedReceivingComponents.Count; ++i)
        {
            m_AffectedReceivingComponents[i].IsReceivingItems = true;
        }

        if (m_OnOpened != null)
        {
            m_OnOpened();
        }
    }

    /// <summary>
    /// Finishes closing: hides attached objects first when configured, then sets CLOSED and raises
    /// m_OnClosed, so listeners see the final state.
    /// </summary>
    protected virtual void TriggerClosedCallback()
    {
        if (m_HideAttachedObjectWhenClosed)
        {
            for (int i = 0; i < m_AffectedReceivingComponents.Count; ++i)
            {
                if (m_AffectedReceivingComponents[i] is SurfaceComponent)
                {
                    (m_AffectedReceivingComponents[i] as SurfaceComponent).HideAllAttachedObjects();
                }
                if (m_AffectedReceivingComponents[i] is StackableComponent)
                {
                    (m_AffectedReceivingComponents[i] as StackableComponent).HideAllAttachedObjects();
                }
            }
        }

        m_OpenComponentState = eOpenComponentState.CLOSED;
        if (m_OnClosed != null)
        {
            m_OnClosed();
        }
    }
    
    protected virtual void PlayTapSFX(eOpenComponentState openState)
    {
        // The lookup is checked and indexed with CachedFormattedName; entry 0 is the open sound and
        // entry 1 is the close sound.
        if (GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX.ContainsKey(this.InteractiveObject.CachedFormattedName))
        {
            string openSFXUuid;
            // CLOSED is treated like CLOSING, so either state selects the close sound.
            if (openState == eOpenComponentState.CLOSED || openState == eOpenComponentState.CLOSING)
            {
                openSFXUuid = GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX[this.InteractiveObject.CachedFormattedName][GameConstants.Common.CLOSE_SFX];
            }
            else
            {
                openSFXUuid = GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX[this.InteractiveObject.CachedFormattedName][GameConstants.Common.OPEN_SFX];
            }

            // The sound is played in 3D at this object's own transform.
            AudioManager.Instance.Play3DSFXUnderTransform(
                this.gameObject,
                AudioManager.eSfxType.SFX,
                this.transform,
                openSFXUuid
            );
        }
    }

    #region Integrity Check Steps

    /// <see cref="BaseComponent.InitializationIntegrityCheck"/>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        // Null entries in either list are logged as errors; surface or stackable receivers that
        // are not closable containers only produce warnings; other receiver types are not checked
        // further.
        base.InitializationIntegrityCheck(isExecutingOffline);

        for (int i = 0; i < m_AffectedTapOpenComponents.Count; ++i)
        {
            if (m_AffectedTapOpenComponents[i] == null)
            {
                Debug.LogErrorFormat("[Tap Open Component Error] Tap open component {0} of object {1} has a null affected tap open component.", this.name, m_InteractiveObject.name);
            }
        }

        for (int i = 0; i < m_AffectedReceivingComponents.Count; ++i)
        {
            if (m_AffectedReceivingComponents[i] == null)
            {
                Debug.LogErrorFormat("[Tap Open Component Error] Tap open component {0} of object {1} has a null affected receiving component.", this.name, m_InteractiveObject.name);
            }
            else
            {
                SurfaceComponent surfaceComponent = m_AffectedReceivingComponents[i] as SurfaceComponent;
                StackableComponent stackableComponent = m_AffectedReceivingComponents[i] as StackableComponent;

                if ((surfaceComponent != null && !surfaceComponent.IsClosableContainer)
                    || (stackableComponent != null && !stackableComponent.IsClosableContainer))
                {
                    Debug.LogWarningFormat("[Tap Open Component Error] Tap open component {0} of object {1} has a affected component {2} that is not a closable container.", this.CachedName, m_InteractiveObject.name, m_AffectedReceivingComponents[i].CachedName);
                }
            }
        }
    }
    #endregion
}

/*
 * Turns the base tap animation into a two-state toggle. Each tap flips m_ToggleOn, then fires the
 * tap trigger when the state becomes on and the re-tap trigger when it becomes off. Subscribers
 * learn that an animation has finished through the on and off actions. These are invoked from
 * animation events passed along by the listener component.
 */
using System;
using UnityEngine;

public class TapToggleAnimatedComponent : TapAnimatedComponent {
    #region Public Properties
    public Action m_OnToggleOnAction;
    public Action m_OnToggleOffAction;
    #endregion

    #region Protected Propertes/Const Variables
    [SerializeField] protected string m_OnReTapAnimationStateName;
    [SerializeField] protected bool m_ToggleOn = false;
    #endregion

    #region Public Properties
    public bool IsToggleOn {
        get { return m_ToggleOn; }
    }
    #endregion

    protected override void OnDestroy() {
        base.OnDestroy();
        m_OnToggleOnAction = null;
        m_OnToggleOffAction = null;
    }

    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);
        
        // Play jumps straight to the state that matches the serialized starting value, so no
        // transition animates on load.
        if(m_ToggleOn) {
            m_Animator.Play(m_OnTapAnimationStateName);
        }
        else {
            m_Animator.Play(m_OnReTapAnimationStateName);
        }
    }

    /// <summary>
    /// Sets the tap state of the toggle component. 
    /// </summary>
    /// <param name="newToggleState">new state of toggle we would like to play the animation to set it to.</param>
    public void SetTapState(bool newToggleState) {
        // Setting the state it already has does nothing, so no trigger fires.
        if(m_ToggleOn != newToggleState) {
            m_ToggleOn = newToggleState;
            PlayOnTapAnimation(m_ToggleOn);
        }
    }

    #region Animation Events from TapToggleAnimatedAnimatorListener
    public void OnToggleOnAnimationDone() {
        if (m_OnToggleOnAction != null) {
            m_OnToggleOnAction();
        }
    }

    public void OnToggleOffAnimationDone() {
        if (m_OnToggleOffAction != null) {
            m_OnToggleOffAction();
        }
    }
    #endregion
    
    #region Protected Methods
    protected override void PlayOnTapAnimation() {
        // The state flips before the trigger, so a tap from off plays the on trigger.
        m_ToggleOn = !m_ToggleOn;
        PlayOnTapAnimation(m_ToggleOn);
    }

    protected void PlayOnTapAnimation(bool toggleOn) {
        if(toggleOn) {
            m_Animator.SetTrigger(m_OnTapAnimationStateName);
        }
        else {
            m_Animator.SetTrigger(m_OnReTapAnimationStateName);
        }
    }
    #endregion
}

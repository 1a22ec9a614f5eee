/*
 * Drives an Animator for a tap-to-open object. Opening sets the open trigger and clears the close
 * trigger, and closing does the reverse, so a trigger left over from the previous tap cannot fire
 * afterwards. Initialize finds the animation clip whose name matches each state name. The clip's
 * length then times a timer that fires the opened or closed callback when the animation should be
 * done. If no clip matches, the trigger still fires but no callback is scheduled.
 */
using UnityEngine;
using System.Linq;

public class TapOpenAnimatedComponent : BaseTapOpenComponent {
    [SerializeField] protected Animator m_Animator;
    [SerializeField] protected string m_OnOpenAnimationStateName;
    [SerializeField] protected string m_OnCloseAnimationStateName;

    /// <summary>
    /// Open and close share this timer, so starting it for one replaces the other's pending
    /// callback.
    /// </summary>
    protected Timer m_ClipTimer = new Timer(0, false);

    protected AnimationClip m_OpenAnimationClip;
    protected AnimationClip m_ClosedAnimationClip;

    protected override void Update() {
        base.Update();
        m_ClipTimer.Update();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        m_ClipTimer.m_OnDone = null;
        m_ClipTimer.Stop();
        m_ClipTimer = null;
    }

    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);

        // The match ignores case. With no match the field stays null, which turns off the done
        // callback for that direction.
        m_OpenAnimationClip = m_Animator.runtimeAnimatorController.animationClips.FirstOrDefault(
            ac => ac.name.ToLower() == m_OnOpenAnimationStateName.ToLower());
        m_ClosedAnimationClip = m_Animator.runtimeAnimatorController.animationClips.FirstOrDefault(
            ac => ac.name.ToLower() == m_OnCloseAnimationStateName.ToLower());
    }

    protected override void Open(bool snap) {
        base.Open(snap);
        m_Animator.ResetTrigger(m_OnCloseAnimationStateName);
        m_Animator.SetTrigger(m_OnOpenAnimationStateName);
        
        if(m_OpenAnimationClip != null) {
            m_ClipTimer.m_OnDone = null;
            m_ClipTimer.m_OnDone = TriggerOpenedCallback;
            m_ClipTimer.Start(m_OpenAnimationClip.length);
        }
    }

    protected override void Close(bool snap) {
        base.Close(snap);
        m_Animator.ResetTrigger(m_OnOpenAnimationStateName);
        m_Animator.SetTrigger(m_OnCloseAnimationStateName);

        if(m_ClosedAnimationClip != null) {
            m_ClipTimer.m_OnDone = null;
            m_ClipTimer.m_OnDone = TriggerClosedCallback;
            m_ClipTimer.Start(m_ClosedAnimationClip.length);
        }
    }
}

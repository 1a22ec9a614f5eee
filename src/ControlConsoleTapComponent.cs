/*
 * Drives a tappable console that switches between a sleeping and an awake renderer and shakes to
 * hint that a restock is wanted. Once Initialize has run, Update polls the restocking service at
 * most once per second. If a hint is wanted it wakes the device and starts a shake that repeats
 * every ten seconds; otherwise it puts the device back to sleep. A confirmation popup path through
 * OpenDialogPrompt hands the popup confirm and cancel callbacks, and it pauses item performance
 * until the prompt is cancelled. StartPreDestruction undoes the timers, the animation and the init
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ControlConsoleTapComponent : BaseTapComponent {
    [Header("Control Console TC - Components")]
    [SerializeField] private Renderer m_SleepingRenderer = null;
    [SerializeField] private Renderer m_AwakeRenderer = null;
    [SerializeField] private Transform m_AnimationTransform = null;

    private const float RESTOCK_DELAY_TIMER_DURATION = 0.5f;
    //This is the delay between two checks of whether the device should be turned ON.
    private const float SHOULD_RESTOCK_CHECK_DELAY = 1.0f;
    //After a restock, the next check is pushed back by this delay.
    private const float POST_RESTOCKING_RESTOCK_CHECK_DELAY = 1.0f;
    private const float HINT_DELAY_DURATION = 10.0f;
    private const string RESTOCK_CONFIRMATION_MESSAGE_KEY = "RESTOCK_CONFIRMATION";

    /// <summary>
    /// Both timers are built here but get their callbacks and pause handling only in Initialize,
    /// and they advance only through the Update calls below.
    /// </summary>
    private Timer m_RestockDelayTimer = new Timer(RESTOCK_DELAY_TIMER_DURATION, false);
    private Timer m_HintDelayTimer = new Timer(HINT_DELAY_DURATION, false);
    /// <summary>
    /// Mirrors which renderer is visible; SetSleepMode is the only writer, so the Update poll and
    /// the hint loop read this to know the device state.
    /// </summary>
    private bool m_IsDeviceAwake = false;
    /// <summary>
    /// Time.time of the last restock poll; TriggerRestockBehaviour can set it into the future to
    /// delay the next poll.
    /// </summary>
    private float m_LastTimeShouldRestockCheck = 0f;
    private Sequence m_AnimationSequence = null;
    private bool m_HasInit = false;

    protected override void Update() {
        base.Update();

        // The poll runs only after Initialize, at most once per SHOULD_RESTOCK_CHECK_DELAY, and
        // not while the restock delay timer is running. The wake and sleep branches act only on a
        // state change, so repeated polls do not restart the hint.
        if (m_HasInit &&
            (Time.time - m_LastTimeShouldRestockCheck) > SHOULD_RESTOCK_CHECK_DELAY &&
            !m_RestockDelayTimer.IsStarted) {
            m_LastTimeShouldRestockCheck = Time.time;
            bool shouldPlayRestockHint = false;
            if(!GameServices.IsInstanceNull &&
                GameServices.Instance.RestockingService != null) {
                shouldPlayRestockHint = GameServices.Instance.RestockingService.ShouldPlayRestockHint();
            }

            if (shouldPlayRestockHint) {
                if(!m_IsDeviceAwake) {
                    SetSleepMode(true);
                    StartPlayingRestockHint();
                }
            } else {
                if(m_IsDeviceAwake == true) {
                    SetSleepMode(false);
                }
            }           
        }

        // Timers are advanced every frame, whether or not a poll happened this frame.
        if(m_RestockDelayTimer != null && m_HintDelayTimer != null) {
            m_RestockDelayTimer.Update();
            m_HintDelayTimer.Update();
        }
    }

    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);

        // Starts on the sleeping renderer; passing false sets m_IsDeviceAwake to false.
        SetSleepMode(false);

        m_RestockDelayTimer.IsHandlingPauseManager = true;
        m_RestockDelayTimer.m_OnDone = OnRestockDelayTimerDone;

        // Set before the hint timer is wired, but Update cannot run between these lines, so the
        // order has no effect within this call.
        m_HasInit = true;

        m_HintDelayTimer.IsHandlingPauseManager = true;
        m_HintDelayTimer.m_OnDone = OnHintDelayTimerDone;
    }

    public override void OnTapped() {
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false) {
        base.StartPreDestruction(detachGameplayDependencies);
        
        // Callbacks are cleared after stopping, so neither timer can call back into this component
        // once teardown has begun.
        m_RestockDelayTimer.Stop();
        m_RestockDelayTimer.m_OnDone = null;

        m_HintDelayTimer.Stop();
        m_HintDelayTimer.m_OnDone = null;

        StopAnimation();

        // Clearing the flag stops the Update poll, so the device is not woken again during
        // destruction.
        m_HasInit = false;
    }

    /// <summary>
    /// The parameter means awake: true shows the awake renderer and hides the sleeping one. Both
    /// renderers must be assigned, or this throws.
    /// </summary>
    private void SetSleepMode(bool isAwake) {
        m_IsDeviceAwake = isAwake;

        m_SleepingRenderer.gameObject.SetActive(!isAwake);
        m_AwakeRenderer.gameObject.SetActive(isAwake);
    }

    private void DisablePlayerInput() {
        SingletonComponent<TouchManager>.Instance.CancelAllTouches();
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
        GameServices.Instance.InteractionManagerService.ClearBufferforFrame(GameEnums.eInteractionBufferType.TAP);
    }

    private void OpenDialogPrompt() {
        // Returns early while the scene is loading, in payoff or busy.
        if(!FlowController.IsGameSceneIdle()) {
            return;
        }

        Dictionary<string, object> dialogPromptParameters = new Dictionary<string, object>();

        System.Action confirmationCallback = OnDialogPromptConfirmed;
        System.Action closeCallback = OnDialogPromptCancelled;

        // The popup receives the callbacks under these exact key strings.
        dialogPromptParameters.Add("ConfirmationPopupConfirmActionKey", confirmationCallback);
        dialogPromptParameters.Add("ConfirmationPopuopCloseActionKey", closeCallback);

        FlowManager.Instance.TriggerAction("GO_TO_CONFIRMATION_POPUP",
                                           dialogPromptParameters,
                                           null,
                                           UnityEngine.SceneManagement.LoadSceneMode.Additive);

        // Item performance is paused here and resumed in OnDialogPromptCancelled.
        GameServices.Instance.ItemPerformanceService.Pause(true);
        ApplicationServices.Instance.AudioService.SetAudioListenerStatus(false, 0f, false);
    }

    private void OnDialogPromptConfirmed() {
        TriggerRestockBehaviour();
    }

    private void OnDialogPromptCancelled() {
        CloseDialogPrompt();

        // After a cancel, the hint restarts only if the service still asks for it; the device's
        // awake state is left unchanged.
        if(!GameServices.IsInstanceNull && 
            GameServices.Instance.RestockingService != null &&
            GameServices.Instance.RestockingService.ShouldPlayRestockHint()) {
            StartPlayingRestockHint();
        }

        GameServices.Instance.ItemPerformanceService.Resume(true);
    }

    private void CloseDialogPrompt() {
        // Closes only when the dialog view is on top, so an unrelated view is never closed.
        if (FlowManager.Instance.CurrentView.Key == "DIALOG_PROMPT") {
            FlowManager.Instance.TriggerAction("CLOSE", null, null, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }

    private void TriggerRestockBehaviour() {
        // Sets the last-check time into the future. For example, at Time.time 10 it stores 11, and
        // the poll condition (now − 11 > 1) first passes after 12, so the next poll comes two
        // seconds later instead of one.
        m_LastTimeShouldRestockCheck = Time.time + POST_RESTOCKING_RESTOCK_CHECK_DELAY;
    }

    private void OnRestockDelayTimerDone() {
        OpenDialogPrompt();
    }

    private void StopAnimation(bool resetPosition = true) {
        if(m_AnimationSequence != null) {
            // Kill(false) stops the sequence without jumping it to its end state; the rotation is
            // then zeroed when resetPosition is true.
            m_AnimationSequence.Kill(false);
            m_AnimationSequence = null;
        }

        if(resetPosition && 
            m_AnimationTransform != null) {
            m_AnimationTransform.localEulerAngles = Vector3.zero;
        }
    }

    private void PlayHintAnimation() {
        // Stopping first kills any running shake and zeroes the rotation, so sequences never
        // stack.
        StopAnimation();

        m_AnimationSequence = DOTween.Sequence();

        Vector3 firstShake = new Vector3(0f, 0f, -25f);
        Vector3 secondShake = new Vector3(0f, 0f, 25f);
        float singleShakeDuration = 0.08f;
        float waitDuration = 0.1f;
        int numberOfLoops = 3;

        // One loop rotates to −25° over 0.08 s, to +25° over 0.16 s, back to 0° over 0.08 s, then
        // waits 0.1 s: 0.42 s in total, or 1.26 s for the three loops.
        m_AnimationSequence.Append(m_AnimationTransform.DOLocalRotate(firstShake, singleShakeDuration, RotateMode.Fast));
        m_AnimationSequence.Append(m_AnimationTransform.DOLocalRotate(secondShake, singleShakeDuration * 2f, RotateMode.Fast));
        m_AnimationSequence.Append(m_AnimationTransform.DOLocalRotate(Vector3.zero, singleShakeDuration, RotateMode.Fast));

        m_AnimationSequence.AppendInterval(waitDuration);

        m_AnimationSequence.SetLoops(numberOfLoops, LoopType.Restart);
    }

    private void StartPlayingRestockHint() {
        PlayHintAnimation();

        m_HintDelayTimer.Restart();
    }

    private void OnHintDelayTimerDone() {
        // The loop re-arms itself only while awake, so putting the device to sleep ends the
        // ten-second repeat.
        if(m_IsDeviceAwake) {
            PlayHintAnimation();
            m_HintDelayTimer.Restart();
        }
    }
}

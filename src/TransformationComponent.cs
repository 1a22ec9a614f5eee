/*
 * Runs data-driven transformations between two interactive objects. The initiator matches one of
 * its TransformationData entries against the other object's attributes and the action type, and
 * the other side plays its own reactor animation. ProcessTransformation picks the entry, plays
 * sound and animations, then completes at once or hooks CompleteProcessTransformation onto an
 * animation's end, as the entry's process condition says. Completion spawns the result, passes
 * parameters, notifies, handles counters and destruction, and repeats on the other side for
 * reflective entries. A timer started by the drop-on hint defers NONE actions using cached
 * arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransformationComponent : BaseInteractiveComponent
{
    #region Data Members
    /// <summary>
    /// Name reported in the completion notification when no result object was created.
    /// </summary>
    protected const string NONE_ID = "NONE";
    protected const float FOOD_VO_REPEAT_DELAY = 15.0f;
    /// <summary>
    /// Spawn radius handed to each child that UnstackChildrenObject pulls off the other object
    /// during a DROPPED_ON transformation.
    /// </summary>
    protected const float UNSTACKED_OBJECTS_SPAWN_RADIUS = 10.0f;
    /// <summary>
    /// When a cutting object hovers over this receiver, this value replaces the timer's start time,
    /// so the deferred transformation fires after a tenth of a second.
    /// </summary>
    private readonly float KNIFE_CUT_TIME = 0.1f;
    #endregion

    #region Inspector Properties
    /// <summary>
    /// Seconds a NONE-action transformation is held back while the hint shows. Zero or less makes
    /// ProcessTransformation run immediately.
    /// </summary>
    [SerializeField]
    protected float m_HintDelayTime = 0.0f;
    [Header("Transformation Component - Parameters")]
    [SerializeField]
    protected List<TransformationData> m_TransformationDatas = new List<TransformationData>();
    [SerializeField]
    protected bool m_ProcessTransformationOnSpawn = false;
    [SerializeField]
    protected bool m_PlayDraggedHint = true;
    /// <summary>
    /// Read on the other component at completion. If its flag is true, the other object's custom
    /// parameters go to the created object; otherwise this object's parameters do.
    /// </summary>
    [SerializeField]
    protected bool m_SendDataFromMe = true;
    #endregion

    #region Properties
    /// <summary>
    /// The setter changes only the deferral check in ProcessTransformation. The timer's duration
    /// was copied in Initialize and is not updated here.
    /// </summary>
    public float HintDelayTime { get { return m_HintDelayTime; } set { m_HintDelayTime = value; } }
    public bool PlayDraggedHint { get { return m_PlayDraggedHint; } }
    public bool SendDataFromMe { get { return m_SendDataFromMe; } }
    public virtual bool ProcessTransformationOnSpawn { get { return m_ProcessTransformationOnSpawn; } }
    /// <summary>
    /// ProcessTransformation sets this to whether the matched entries will destroy the object.
    /// Nothing in this class clears it.
    /// </summary>
    public virtual bool IsCurrentlyTransforming { get { return m_IsCurrentlyTransforming; } set { m_IsCurrentlyTransforming = value; } }
    /// <summary>
    /// When true, both acceptance checks return false before anything else is looked at.
    /// </summary>
    public bool IsIgnoringAllTransformation { get { return m_IsIgnoringAllTransformation; } set { m_IsIgnoringAllTransformation = value; } }
    #endregion

    #region Events
    /// <summary>
    /// Static and shared by every instance. It is raised on each completion of any component whose
    /// m_ProcessTransformationOnSpawn is false.
    /// </summary>
    public static System.Action m_FirstTransformationComplete;
    /// <summary>
    /// One-shot callback. It receives the created object, or null, at the end of
    /// CompleteProcessTransformation and is then set to null, so listeners must subscribe again for
    /// the next transformation.
    /// </summary>
    public System.Action<InteractiveObject> m_OnTransformationComplete;
    #endregion

    #region Static Events
    /// <summary>
    /// Static hook raised for each result object instantiated by any component, after its position,
    /// parent and rotation have been set.
    /// </summary>
    public static Action<InteractiveObject> m_OnResultInstantiated;
    #endregion

    #region Utility Members
    /// <summary>
    /// Holds back a NONE-action transformation. Update advances it each frame, and its end replays
    /// the cached call. StartPreDestruction sets it to null.
    /// </summary>
    protected Timer m_AutoProcessTransformationWaitTimer = new Timer(0.0f, false);
    /// <summary>
    /// The cached other component, action type and anchor are saved when a NONE action is deferred
    /// and replayed by OnAutoProcessTransformationWaitTimerEnded. They are not cleared after the
    /// replay.
    /// </summary>
    protected TransformationComponent m_CachedOtherTransformationComponent = null;
    protected GameEnums.eActionType m_CachedActionType = GameEnums.eActionType.NONE;
    protected Transform m_CachedOutputAnchor = null;
    /// <summary>
    /// True only while the timer callback replays the cached call, which lets that call skip the
    /// deferral check.
    /// </summary>
    protected bool m_HintDone = false;
    #endregion

    #region Flags
    protected bool m_IsCurrentlyTransforming = false;
    protected bool m_IsIgnoringAllTransformation = false;
    #endregion

    #region Unity Overrides
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        int c = m_TransformationDatas.Count;
        for (int i = 0; i < c; ++i)
        {
            if (m_TransformationDatas[i] != null)
            {
                m_TransformationDatas[i].Initialize();
            }
        }

        // The start time is set once here; PlayDropppedOnTransformationHintAsReceiver can later
        // overwrite it with KNIFE_CUT_TIME, and nothing restores it.
        m_AutoProcessTransformationWaitTimer.StartTime = m_HintDelayTime;
        // This subscription is removed again in StartPreDestruction.
        m_AutoProcessTransformationWaitTimer.m_OnDone += OnAutoProcessTransformationWaitTimerEnded;
    }
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        BaseTransformationAnimationComponent animationComponent = null;
        int c = m_TransformationDatas.Count;
        for (int i = 0; i < c; ++i)
        {
            animationComponent = m_TransformationDatas[i].TransformationAnimationComponent;
            if (animationComponent != null)
            {
                // Removes this handler from each entry's own animation, so an animation finishing
                // after destruction starts does not run completion on this component.
                animationComponent.m_OnPlayComplete -= CompleteProcessTransformation;
            }
        }

        if (m_AutoProcessTransformationWaitTimer != null)
        {
            m_AutoProcessTransformationWaitTimer.Stop();
            m_AutoProcessTransformationWaitTimer.m_OnDone -= OnAutoProcessTransformationWaitTimerEnded;
            m_AutoProcessTransformationWaitTimer = null;
        }
    }
    protected override void Update()
    {
        base.Update();

        // The timer does not tick by itself; it advances only here, and it stops once
        // StartPreDestruction has set it to null.
        if (m_AutoProcessTransformationWaitTimer != null)
        {
            m_AutoProcessTransformationWaitTimer.Update();
        }
    }
    #endregion

    #region Condition Checkers
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        if (m_IsIgnoringAllTransformation)
        {
            return false;
        }

        // IsBurning checks both this object and the candidate, so either one burning blocks the
        // transformation.
        if (IsBurning(interactiveObject))
        {
            return false;
        }

        // If the base class accepts the object, no transformation entry needs to match.
        if (base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus))
        {
            return true;
        }

        // Otherwise the object qualifies only if it has a transformation component and at least
        // one action type found in this object's entries makes a transformation possible with it.
        TransformationComponent tc = interactiveObject.GetInteractiveComponent<TransformationComponent>();
        if (tc != null)
        {
            List<GameEnums.eActionType> actionTypes = GetAllPossibleActionTypes();
            int c = actionTypes.Count;
            for (int i = 0; i < c; ++i)
            {
                if (IsTransformationPossible(tc, actionTypes[i]))
                {
                    return true;
                }
            }
        }

        return false;
    }
    public virtual bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        if (m_IsIgnoringAllTransformation)
        {
            return false;
        }

        if (IsBurning(otherTransformationComponent.InteractiveObject))
        {
            return false;
        }

        // An object held in a closable container that is not receiving items cannot take part in
        // NONE or DROPPED_ON transformations. Other action types still pass this check.
        if (IsInClosableContainer(otherTransformationComponent.InteractiveObject))
        {
            if (actionType == GameEnums.eActionType.NONE || actionType == GameEnums.eActionType.DROPPED_ON)
            {
                return false;
            }
        }

        // On the outer call isReflectedCheck is false, so only entries marked ActivateAsInitiator
        // count. The recursive call on the other component passes true, so that side is filtered
        // by ActivateAsTriggeredReactor instead.
        bool isPossible = false;
        bool activatedAsInitiatorCheck = !isReflectedCheck; // reverse sorting checkup so we get the correct behaviour (Trigger As Reactor would or may not return a different data)
        TransformationData data = GetTransformationData(otherTransformationComponent, actionType, activatedAsInitiatorCheck, !activatedAsInitiatorCheck); // reverse sorting checkup so we get the correct behaviour (Trigger As Reactor would or may not return a different data)
        if (data != null)
        {
            if (TransformationHelper.IsThisObjectCurrentlyTransformable(m_InteractiveObject, data, isReflectedCheck))
            {
                // A reflective entry needs both sides to agree. This side asks the other
                // component, which runs the same checks in the reactor role. The isReflectedCheck
                // flag keeps the other side from asking back, so the recursion is one level deep.
                if (data.IsReflectiveData)
                {
                    if (!isReflectedCheck)
                    {
                        isPossible = otherTransformationComponent.IsTransformationPossible(this, actionType, true);
                    }
                }
                else
                {
                    isPossible = true;
                }
            }
        }

        return isPossible;
    }
    #endregion

    #region Process Transformation
    public virtual void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor = null)
    {
        // A NONE action with a positive hint delay is not run now. Its arguments are cached, and
        // the timer replays them later. The timer only starts if
        // PlayDropppedOnTransformationHintAsReceiver runs after this caching.
        if (!m_HintDone)
        {
            if (actionType == GameEnums.eActionType.NONE)
            {
                if (m_HintDelayTime > 0.0f)
                {
                    m_CachedOtherTransformationComponent = otherTransformationComponent;
                    m_CachedActionType = actionType;
                    m_CachedOutputAnchor = outputAnchor;
                    return;
                }
                
            }
        }
        

        // Looked up with the initiator filter and may be null. When it is null, no own animation
        // plays, no wait is hooked, and completion runs at once.
        TransformationData data = GetTransformationData(otherTransformationComponent, actionType, true); // data [0] only
        // Built even when data is null. This component is the initiator and the other is the
        // triggered side, and the same object later reaches CompleteProcessTransformation.
        TransformationAnimationData transformationAnimationData = new TransformationAnimationData(this, otherTransformationComponent, actionType, data, outputAnchor);

        if (data != null)
        {
            data.ProcessTransformationData();
        }

        // Dropping onto anything except a trash can first unstacks the other object's stacked
        // children and respawns them within UNSTACKED_OBJECTS_SPAWN_RADIUS.
        if (actionType == GameEnums.eActionType.DROPPED_ON)
        {
            if (!m_InteractiveObject.Attributes.Contains(GameEnums.eAttributes.TRASH_CAN))
            {
                UnstackChildrenObject(otherTransformationComponent, UNSTACKED_OBJECTS_SPAWN_RADIUS, false);
            }
        }

        // The other side starts its reactor animation before this one. The returned component, or
        // null, feeds the wait conditions below.
        BaseTransformationAnimationComponent otherObjectAnimationComponent = otherTransformationComponent.TriggerTransformationAnimation(this, actionType, outputAnchor);
        BaseTransformationAnimationComponent thisObjectAnimationComponent = (data != null) ? data.TransformationAnimationComponent : null;

        // The sound is chosen by the other object's formatted name. A table row with three entries
        // starts a looping sound on that object, other non-empty rows play their first clip once,
        // and names missing from the table use the fallback clip.
        if (!AudioManager.IsInstanceNull)
        {
            string fallbackSFX = GetFallbackSFX();
            if (thisObjectAnimationComponent != null)
            {
                if(GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX.ContainsKey(otherTransformationComponent.InteractiveObject.CachedFormattedName))
                {
                   string[] sfxs = GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX[otherTransformationComponent.InteractiveObject.CachedFormattedName];
                    if(sfxs.Length == 3)
                    {
                        InteractiveObject triggeredInteractiveObject = otherTransformationComponent.InteractiveObject;
                        // CompleteProcessTransformation stops this loop on the other object using
                        // the "TransformationSFX" tag.
                        AudioManager.Instance.TryPlay3DLoopingSFXUnderTransform(triggeredInteractiveObject.gameObject, AudioManager.eSfxType.SFX, triggeredInteractiveObject.transform, sfxs[0], sfxs[1], sfxs[2], "TransformationSFX");
                    }
                    else if(sfxs.Length > 0)
                    {
                        InteractiveObject triggeredInteractiveObject = otherTransformationComponent.InteractiveObject;
                        AudioManager.Instance.TryPlay3DSFXUnderTransform(triggeredInteractiveObject.gameObject, AudioManager.eSfxType.SFX, triggeredInteractiveObject.transform, sfxs[0]);
                    }
                }
                else
                {
                    InteractiveObject triggeredInteractiveObject = otherTransformationComponent.InteractiveObject;
                       
                    if(!string.IsNullOrEmpty(fallbackSFX))
                    {
                        AudioManager.Instance.TryPlay3DSFXUnderTransform(triggeredInteractiveObject.gameObject, AudioManager.eSfxType.SFX, triggeredInteractiveObject.transform, fallbackSFX);
                    }
                        
                }
                thisObjectAnimationComponent.Play(transformationAnimationData, this);
            }
            else
            {
                // Without an animation of its own, any table row plays only its first clip,
                // whatever its length.
                if (GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX.ContainsKey(otherTransformationComponent.InteractiveObject.CachedFormattedName))
                {
                    string[] sfxs = GameConstants.InteractiveObjectSFXs.INTERACTIVE_OBJ_TO_SFX[otherTransformationComponent.InteractiveObject.CachedFormattedName];
                    InteractiveObject triggeredInteractiveObject = otherTransformationComponent.InteractiveObject;
                    AudioManager.Instance.TryPlay3DSFXUnderTransform(triggeredInteractiveObject.gameObject, AudioManager.eSfxType.SFX, triggeredInteractiveObject.transform, sfxs[0]);
                }
                else
                {
                    InteractiveObject triggeredInteractiveObject = otherTransformationComponent.InteractiveObject;
                    if(!string.IsNullOrEmpty(fallbackSFX))
                    {
                        AudioManager.Instance.TryPlay3DSFXUnderTransform(triggeredInteractiveObject.gameObject, AudioManager.eSfxType.SFX, triggeredInteractiveObject.transform, fallbackSFX);
                    }
                        
                }
                    
            }
        }

        // Stays false unless a wait condition hooks completion to an animation's end. In that case
        // the animation's completion callback runs CompleteProcessTransformation instead of the
        // call at the end.
        bool waitForOverrideCondition = false;
        if (data != null)
        {
            // Process conditions not listed here leave waitForOverrideCondition false, so
            // completion runs immediately.
            switch (data.ProcessCondition)
            {
                case (GameEnums.eTransformationProcessCondition.WAIT_FOR_ME):
                    {
                        if (thisObjectAnimationComponent != null)
                        {
                            // Removing before adding leaves exactly one subscription, even when an
                            // earlier transformation already hooked this animation.
                            thisObjectAnimationComponent.m_OnPlayComplete -= CompleteProcessTransformation;
                            thisObjectAnimationComponent.m_OnPlayComplete += CompleteProcessTransformation;

                            waitForOverrideCondition = true;
                        }
                    }
                    break;

                // Waits on the reactor animation returned by TriggerTransformationAnimation. If
                // the other side played nothing, completion happens immediately.
                case (GameEnums.eTransformationProcessCondition.WAIT_FOR_OTHER):
                    {
                        if (otherObjectAnimationComponent != null)
                        {
                            otherObjectAnimationComponent.m_OnPlayComplete -= CompleteProcessTransformation;
                            otherObjectAnimationComponent.m_OnPlayComplete += CompleteProcessTransformation;

                            waitForOverrideCondition = true;
                        }
                    }
                    break;

                // Example: if this animation lasts 2 and the other's lasts 3, completion waits on
                // the other's. At equal lengths this side's animation is kept, because the
                // comparison is strict.
                case (GameEnums.eTransformationProcessCondition.WAIT_FOR_LONGEST):
                    {
                        BaseTransformationAnimationComponent waitComponent = null;

                        if (thisObjectAnimationComponent != null)
                        {
                            waitComponent = thisObjectAnimationComponent;
                        }

                        if (otherObjectAnimationComponent != null)
                        {
                            if (waitComponent == null)
                            {
                                waitComponent = otherObjectAnimationComponent;
                            }
                            else
                            {
                                if (otherObjectAnimationComponent.GetSequenceLength() > waitComponent.GetSequenceLength())
                                {
                                    waitComponent = otherObjectAnimationComponent;
                                }
                            }
                        }

                        if (waitComponent != null)
                        {
                            waitComponent.m_OnPlayComplete -= CompleteProcessTransformation;
                            waitComponent.m_OnPlayComplete += CompleteProcessTransformation;

                            waitForOverrideCondition = true;
                        }
                    }
                    break;

                // Example: if this animation lasts 2 and the other's lasts 3, completion waits on
                // this one.
                case (GameEnums.eTransformationProcessCondition.WAIT_FOR_SHORTEST):
                    {
                        BaseTransformationAnimationComponent waitComponent = null;

                        if (thisObjectAnimationComponent != null)
                        {
                            waitComponent = thisObjectAnimationComponent;
                        }

                        // Whichever animation exists is kept; when both are present, the other's
                        // is used only if its sequence is strictly shorter.
                        if (otherObjectAnimationComponent != null && (waitComponent == null || otherObjectAnimationComponent.GetSequenceLength() < waitComponent.GetSequenceLength()))
                        {
                            waitComponent = otherObjectAnimationComponent;
                        }

                        if (waitComponent != null)
                        {
                            waitComponent.m_OnPlayComplete -= CompleteProcessTransformation;
                            waitComponent.m_OnPlayComplete += CompleteProcessTransformation;

                            waitForOverrideCondition = true;
                        }
                    }
                    break;
            }

            // For a reflective entry, the other side's matching entry also counts toward
            // destruction. Its destroy-itself flag marks the other object, and its destroy-other
            // flag marks this one.
            bool destructionCheckReflectedOther = false;
            bool destructionCheckReflectedSelf = false;
            if (data.IsReflectiveData)
            {
                TransformationData reflectedData = otherTransformationComponent.GetTransformationData(this, actionType);
                if (reflectedData != null)
                {
                    destructionCheckReflectedOther = reflectedData.DestroyItselfOnInteractionSuccess;
                    destructionCheckReflectedSelf = reflectedData.DestroyOtherOnInteractionSuccess;
                }
            }

            // These flags only mark the objects for destruction. The actual destruction starts
            // later, in TryDestroyItself and TryDestroyOther during completion.
            IsCurrentlyTransforming = data.DestroyItselfOnInteractionSuccess || destructionCheckReflectedSelf;
            otherTransformationComponent.IsCurrentlyTransforming = data.DestroyOtherOnInteractionSuccess || destructionCheckReflectedOther;
        }

        if (!waitForOverrideCondition)
        {
            CompleteProcessTransformation(transformationAnimationData);
        }
    }
    /// <summary>
    /// Reactor-side counterpart of ProcessTransformation. It returns null if no entry allowed as a
    /// triggered reactor matches, if the initiator carries any excluded attribute, or if the entry
    /// has no animation. Otherwise it advances the entry and plays its animation.
    /// </summary>
    public virtual BaseTransformationAnimationComponent TriggerTransformationAnimation(TransformationComponent initiatorTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        TransformationData data = GetTransformationData(initiatorTransformationComponent, actionType, false, true);
        
        if (data != null)
        {
            if(InteractiveObjectHelper.AttributeListIntersectionCheck(m_AttributeExclusionList, initiatorTransformationComponent.InteractiveObject.Attributes))
            {
                return null;
            }

            data.ProcessTransformationData();
            BaseTransformationAnimationComponent transformationAnimationComponent = data.TransformationAnimationComponent;
            if (transformationAnimationComponent != null)
            {
                // Roles match those built in ProcessTransformation: the caller is the initiator
                // and this component is the triggered side.
                TransformationAnimationData transformationAnimationData = new TransformationAnimationData(initiatorTransformationComponent, this, actionType, data, outputAnchor);
                transformationAnimationComponent.Play(transformationAnimationData, this);
                return transformationAnimationComponent;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the first entry, in list order, that is valid for the other object's attributes and
    /// the action type and passes the enabled role filters. Example: with both flags false, the
    /// first valid entry is returned whatever its roles; with the initiator flag true, a valid
    /// entry lacking ActivateAsInitiator is skipped and the search goes on.
    /// </summary>
    public virtual TransformationData GetTransformationData(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool activatedAsInitiatorCheck = false, bool activateAsReactorCheck = false)
    {
        int c = m_TransformationDatas.Count;
        for (int i = 0; i < c; ++i)
        {
            TransformationData data = m_TransformationDatas[i];
            if (data.IsTransformationValid(otherTransformationComponent.InteractiveObject.Attributes, actionType))
            {
                if (activatedAsInitiatorCheck && !(data.ActivateAsInitiator))
                {
                    continue;
                }

                if (activateAsReactorCheck && !(data.ActivateAsTriggeredReactor))
                {
                    continue;
                }

                return data;
            }
        }

        return null;
    }
    #endregion

    #region Dragged On Hints
    /// <summary>
    /// Runs while a dragged object hovers over this receiver. It highlights this object, and for a
    /// cutting object it also highlights the dragged one and shortens the timer.
    /// </summary>
    public virtual void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        if (draggingTransformationComponent != null)
        {
            if(InteractiveObjectHelper.HasAttribute(draggingTransformationComponent.InteractiveObject, GameEnums.eAttributes.CUTTING))
            {
                m_AutoProcessTransformationWaitTimer.StartTime = KNIFE_CUT_TIME;
                GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, draggingTransformationComponent.InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION, true);
            }
        }

        if (!m_HintDone)
        {
            if (m_HintDelayTime > 0.0f)
            {
                // The cached action type also defaults to NONE, so a non-null cached component is
                // what shows that a deferred call is waiting.
                if (m_CachedOtherTransformationComponent != null && m_CachedActionType == GameEnums.eActionType.NONE)
                {
                    m_AutoProcessTransformationWaitTimer.Start();
                }
            }
        }
        
        GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION, true);
    }
    public virtual void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(false, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.DEFAULT, true);

        if (draggingTransformationComponent != null)
        {
            if (InteractiveObjectHelper.HasAttribute(draggingTransformationComponent.InteractiveObject, GameEnums.eAttributes.CUTTING))
            {
                GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(false, draggingTransformationComponent.InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION, true);
            }
        }

        // Clears m_HintDone and stops and resets the timer, the same teardown the dragged-object
        // variant performs.
        m_HintDone = false;
        m_AutoProcessTransformationWaitTimer.Stop();
        m_AutoProcessTransformationWaitTimer.Reset();
    }
    /// <summary>
    /// On the dragged side this only highlights the object, and only when a receiver is given.
    /// </summary>
    public virtual void PlayDropppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        if (receiverTransformationComponent != null)
        {
            
            GameServices.Instance.HighlightManagerService.SetCustomHighlightOnObject(true, m_InteractiveObject, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION, true);
        }
    }
    public virtual void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
    {
        m_HintDone = false;
        m_AutoProcessTransformationWaitTimer.Stop();
        m_AutoProcessTransformationWaitTimer.Reset();
    }
    #endregion

    #region Complete Transformation
    protected virtual void CompleteProcessTransformation(TransformationAnimationData transformationAnimationData, bool isReflectedCall = false)
    {
        if (!m_ProcessTransformationOnSpawn)
        {
            if (m_FirstTransformationComplete != null)
            {
                m_FirstTransformationComplete();
            }
        }

        // The initiator side looks up with the initiator filter, matching the entry that
        // ProcessTransformation chose; the reflected side passes no role filters.
        TransformationData data = isReflectedCall ? GetTransformationData(transformationAnimationData) : GetTransformationData(transformationAnimationData.TriggeredTransformationComponent, transformationAnimationData.ActionType, true);

        InteractiveObject createdObject = null;

        Transform prefabAnchorTransform = transformationAnimationData.OutputAnchor;

        TransformationComponent otherTransformationComponent = null;
        // The other component is whichever side of the animation data is not this one: the
        // triggered side on the initiator, or the initiator on a reflected call.
        if (transformationAnimationData.InitiatorTransformationComponent != this)
        {
            otherTransformationComponent = transformationAnimationData.InitiatorTransformationComponent;
        }
        else if (transformationAnimationData.TriggeredTransformationComponent != this)
        {
            otherTransformationComponent = transformationAnimationData.TriggeredTransformationComponent;
        }

        if (data != null)
        {
            // The generic effect plays only when a prefab is configured. It gets no anchor, so it
            // appears at this object.
            if (!string.IsNullOrEmpty(data.PrefabToInstantiateOnInteractionSuccess))
            {
                TryPlayGenericTransformationEffect(data);
                // The result is placed at the output anchor if one was given, otherwise at this
                // object, and is then adjusted by TryToPlaceCreatedObject.
                createdObject = InstantiateResultObject(data.PrefabToInstantiateOnInteractionSuccess, prefabAnchorTransform);
            }

            if (createdObject != null)
            {
                TransformationHelper.TryToPlaceCreatedObject(m_InteractiveObject, createdObject, data);

                Dictionary<string, object> objectParams = null;
                // The other side's SendDataFromMe decides whose custom parameters the created
                // object receives.
                if (otherTransformationComponent.SendDataFromMe)
                {
                    objectParams = otherTransformationComponent.InteractiveObject.GetCustomParametersToPass();
                }
                else
                {
                    objectParams = m_InteractiveObject.GetCustomParametersToPass();
                }

                if (objectParams != null)
                {
                    createdObject.SendCustomParameters(objectParams);
                    objectParams.Clear();
                    objectParams = null;
                }
            }

            // Reflective entries send no notification. Other entries report this object's name,
            // the entry's action types, and the created name, or NONE_ID when nothing was created.
            if (!data.IsReflectiveData)
            {
                string createdName = (createdObject != null) ? createdObject.CachedFormattedName : TransformationComponent.NONE_ID;
                m_ComponentNotifier.Notify(
                       new KeyValuePair<string, object>("TransformationNotifierName", m_InteractiveObject.CachedFormattedName),
                       new KeyValuePair<string, object>("TransformationActionType", data.ActionTypes),
                       new KeyValuePair<string, object>("TransformationCreatedObjectName", createdName),
                       new KeyValuePair<string, object>("TransformationCreatedObject", createdObject)
                   );
            }

            // From here on, completion dereferences the other component, so it relies on the
            // animation data naming a component other than this one.
            EvaluateObjectsToPlayVoiceOver(m_InteractiveObject, otherTransformationComponent.InteractiveObject, createdObject);

            // The order is: destroy the other object, check the counter, stop the looping sound,
            // destroy this object, and finally run the reflected completion on the other side.
            TryDestroyOther(otherTransformationComponent, data);

            if (data.IsDataUsingTransformationCounter)
            {
                // this gets invoked too many times than it should. This is why we are checking for zero so that it only goes in once.
                if (data.CurrentTransformationCounter == 0)
                {
                    ProcessCounterEndAction(data);
                }
            }

            if (otherTransformationComponent != null) {
                AudioManager.Instance.StopLooping3DSFX("TransformationSFX", otherTransformationComponent.InteractiveObject.gameObject);
            }

            TryDestroyItself(data);

            // The other component completes too, with isReflectedCall true, so it does not call
            // back here again.
            if (data.IsReflectiveData && isReflectedCall == false)
            {
                otherTransformationComponent.CompleteProcessTransformation(transformationAnimationData, true);
            }
        }

        // Runs even when no entry matched; listeners then receive null.
        if (m_OnTransformationComplete != null)
        {
            m_OnTransformationComplete(createdObject);
        }
        m_OnTransformationComplete = null;
    }
    /// <summary>
    /// Only DESTROY_ITSELF starts destruction here. The optional counter reset happens whatever the
    /// end action is.
    /// </summary>
    protected virtual void ProcessCounterEndAction(TransformationData data)
    {
        if (data.CounterEndedAction == GameEnums.eCounterEndedAction.DESTROY_ITSELF)
        {
            m_InteractiveObject.DidPlayerInitiateDestruction = true;
            m_InteractiveObject.StartDestruction();
        }

        if (data.ResetCounterOnEnd)
        {
            data.ResetCounter();
        }
    }
    /// <summary>
    /// Replays the call cached by ProcessTransformation. Setting m_HintDone around it makes the
    /// replay run instead of caching itself again.
    /// </summary>
    protected virtual void OnAutoProcessTransformationWaitTimerEnded()
    {
        m_HintDone = true;
        ProcessTransformation(m_CachedOtherTransformationComponent, m_CachedActionType, m_CachedOutputAnchor);
        m_HintDone = false;
    }
    #endregion

    #region Destruction
    /// <summary>
    /// Destruction is marked as player-initiated before it starts, as in TryDestroyItself and
    /// ProcessCounterEndAction.
    /// </summary>
    protected virtual void TryDestroyOther(TransformationComponent otherTransformationComponent, TransformationData data)
    {
        if (data.DestroyOtherOnInteractionSuccess)
        {
            otherTransformationComponent.InteractiveObject.DidPlayerInitiateDestruction = true;
            otherTransformationComponent.InteractiveObject.StartDestruction();
        }
    }
    protected virtual void TryDestroyItself(TransformationData data)
    {
        if (data.DestroyItselfOnInteractionSuccess)
        {
            m_InteractiveObject.DidPlayerInitiateDestruction = true;
            m_InteractiveObject.StartDestruction();
        }
    }
    #endregion

    #region Utility
    /// <summary>
    /// Resolves the other component the same way CompleteProcessTransformation does, then delegates
    /// to the attribute-based lookup.
    /// </summary>
    protected TransformationData GetTransformationData(TransformationAnimationData animationData, bool activatedAsInitiatorCheck = false, bool activateAsReactorCheck = false)
    {
        TransformationComponent otherTransformationComponent = null;
        if (animationData.InitiatorTransformationComponent != this)
        {
            otherTransformationComponent = animationData.InitiatorTransformationComponent;
        }
        else if (animationData.TriggeredTransformationComponent != this)
        {
            otherTransformationComponent = animationData.TriggeredTransformationComponent;
        }

        return GetTransformationData(otherTransformationComponent, animationData.ActionType, activateAsReactorCheck, activateAsReactorCheck);
    }
    /// <summary>
    /// Loads the prefab from Resources by path, then copies world position, parent and rotation
    /// from the anchor, or from this object when no anchor is given. Unity keeps the world position
    /// when the parent is assigned afterwards.
    /// </summary>
    protected InteractiveObject InstantiateResultObject(string prefabPath, Transform prefabAnchorTransform = null)
    {
        InteractiveObject io = Instantiate<InteractiveObject>(Resources.Load<InteractiveObject>(prefabPath));
        Transform targetAnchorTransform = (prefabAnchorTransform == null) ? InteractiveObject.transform : prefabAnchorTransform;


        io.transform.position = targetAnchorTransform.position;
        io.transform.parent = targetAnchorTransform.parent;
        io.transform.eulerAngles = targetAnchorTransform.eulerAngles;

        if (m_OnResultInstantiated != null)
        {
            m_OnResultInstantiated(io);
        }
        return io;
    }
    protected void TryPlayGenericTransformationEffect(TransformationData data, Transform outputAnchor = null)
    {
        if (data.PlayGenericTransformationVFX)
        {
            PlayGenericTransformationEffect(outputAnchor);
        }
    }
    protected void PlayGenericTransformationEffect(Transform outputAnchor = null)
    {
        // With no anchor, the effect appears at this object's position.
        Transform posTransform = (outputAnchor != null) ? outputAnchor : m_InteractiveObject.transform;
        PlayGenericTransformationEffect(posTransform.position);
    }
    protected void PlayGenericTransformationEffect(Vector3 outputPosition)
    {
        // Fetches the effect from the VFX service by key, moves it to the given position and plays
        // it.
        ParticleSystem vfx = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
        vfx.transform.position = outputPosition;
        vfx.Play();
    }
    /// <summary>
    /// Collects each distinct action type across all entries, in first-seen order. Example: entries
    /// with [DROPPED_ON, NONE] and [NONE] give [DROPPED_ON, NONE].
    /// </summary>
    protected List<GameEnums.eActionType> GetAllPossibleActionTypes()
    {
        List<GameEnums.eActionType> actionTypes = new List<GameEnums.eActionType>();
        int dataCount = m_TransformationDatas.Count;
        for (int i = 0; i < dataCount; ++i)
        {
            for (int j = 0; j < m_TransformationDatas[i].ActionTypes.Count; ++j)
            {
                GameEnums.eActionType actionType = m_TransformationDatas[i].ActionTypes[j];
                if (!(actionTypes.Contains(actionType)))
                {
                    actionTypes.Add(actionType);
                }
            }
        }

        return actionTypes;
    }
    /// <summary>
    /// True if this object or the other object has a burning component currently in the BURNING
    /// state.
    /// </summary>
    protected bool IsBurning(InteractiveObject otherObject)
    {
        BurningComponent bc1 = m_InteractiveObject.GetInteractiveComponent<BurningComponent>();
        BurningComponent bc2 = otherObject.GetInteractiveComponent<BurningComponent>();

        if (bc1 != null)
        {
            if (bc1.CurrentState == BurningComponent.BurningState.BURNING)
            {
                return true;
            }
        }

        if (bc2 != null)
        {
            if (bc2.CurrentState == BurningComponent.BurningState.BURNING)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// True when the other object is a stacked child of a closable container, or sits on a closable
    /// surface, that is not receiving items.
    /// </summary>
    protected bool IsInClosableContainer(InteractiveObject otherObject)
    {
        StackableComponent stackableComponent = otherObject.GetInteractiveComponent<StackableComponent>();
        if (stackableComponent != null)
        {
            StackableComponent parentStackableComponent = stackableComponent.ParentStackableComponent;
            if (parentStackableComponent != null)
            {
                if (parentStackableComponent.IsClosableContainer)
                {
                    if (!parentStackableComponent.IsReceivingItems)
                    {
                        return true;
                    }
                }
            }
        }

        SurfaceComponent surfaceComponent = otherObject.SurfaceAnchor;
        if (surfaceComponent != null)
        {
            if (surfaceComponent.IsClosableContainer)
            {
                if (!surfaceComponent.IsReceivingItems)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Clip used when the other object has no entry in the sound table. Callers play nothing if the
    /// result is null or empty.
    /// </summary>
    protected virtual string GetFallbackSFX()
    {
        return "BDH_UI_Transform";
    }
    /// <summary>
    /// Sets the parent to stop receiving items, then walks its children from last to first,
    /// unstacking each one and calling Spawn. The default radius of -1 is passed on to Spawn
    /// unchanged.
    /// </summary>
    protected void UnstackChildrenObject(TransformationComponent otherTransformationComponent, float customMaxSpawnRadius = -1.0f, bool ignoreReceivingItems = true)
    {
        StackableComponent scomponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
        if (scomponent != null)
        {
            // Deal with stacked chidlren object
            List<StackableComponent> childComponents = scomponent.ChildStackableComponents;
            if (childComponents.Count > 0)
            {
                scomponent.IsReceivingItems = false;

                for (int i = childComponents.Count - 1; i >= 0; --i)
                {
                    InteractiveObject childInteractiveObject = childComponents[i].InteractiveObject;
                    scomponent.UnStackChild(childComponents[i]);
                    childInteractiveObject.Spawn(customMaxSpawnRadius, ignoreReceivingItems);
                }
            }
        }
    }
    #endregion

    #region VO Cases
    protected static float s_LastTimeFoodTransformationVOPlayed = 0;
    private readonly string FOOD_OVERRIDEN_TIMER_KEY = "FoodTransformationTimer";
    /// <summary>
    /// Both food lines pass the same repeat delay and the same timer key.
    /// </summary>
    private void PlayRandomFoodTransformationVO()
    {
        VOController.PlayVoiceOver("TRANSFORMATION_FOOD_RANDOM", null, FOOD_VO_REPEAT_DELAY, FOOD_OVERRIDEN_TIMER_KEY);
    }
    private void PlayTier3FoodTransformationVO()
    {
        VOController.PlayVoiceOver("TRANSFORMATION_FOOD_D", null, FOOD_VO_REPEAT_DELAY, FOOD_OVERRIDEN_TIMER_KEY);
    }
    /// <summary>
    /// Skipped while any voice-over is playing. A result named like a tier-3 food wish gets its own
    /// line first. Otherwise, if either object is edible, the random food line plays, unless
    /// objectA is a trash can.
    /// </summary>
    private void EvaluateObjectsToPlayVoiceOver(InteractiveObject objectA, InteractiveObject objectB, InteractiveObject createdObject)
    {
        if (VOController.IsPlaying)
        {
            return;
        }

        // With no created object, this component's own object name is the one checked.
        string createdObjectName = (createdObject == null) ? InteractiveObject.CachedFormattedName : createdObject.CachedFormattedName;
        if (ValidateTier3Food(createdObjectName))
        {
            PlayTier3FoodTransformationVO();
        }
        else if (InteractiveObjectHelper.HasAttribute(objectA, GameEnums.eAttributes.EDIBLE) || InteractiveObjectHelper.HasAttribute(objectB, GameEnums.eAttributes.EDIBLE))
        {
            if (!InteractiveObjectHelper.HasAttribute(objectA, GameEnums.eAttributes.TRASH_CAN))
            {
                PlayRandomFoodTransformationVO();
            }
        }
    }
    /// <summary>
    /// Only KEYWORD_AND wishes from the hunger-and-thirst tier-3 list count, and every keyword must
    /// occur in the name. Example: keywords "soup" and "hot" match "hot_soup_bowl" but not
    /// "soup_bowl"; a wish with an empty keyword list matches any name.
    /// </summary>
    private bool ValidateTier3Food(string objectName)
    {
        List<WishRelatedDatabase.FetchWishData> tier3FetchWishes = WishRelatedDatabase.HUMAN_TIER_3_FETCH_WISH_PER_NEEDS_DICTIONARY[GameEnums.eCharacterNeedsType.HUNGER_THIRST];
        for (int i = 0; i < tier3FetchWishes.Count; ++i)
        {
            WishRelatedDatabase.FetchWishData fetchWishData = tier3FetchWishes[i];
            if (fetchWishData.FetchWishValidationType == GameEnums.eFetchWishValidationType.KEYWORD_AND && fetchWishData.SearchKeyWords != null)
            {
                bool allKeywordsExist = true;

                for (int j = 0; j < fetchWishData.SearchKeyWords.Count; ++j)
                {
                    if (!objectName.Contains(fetchWishData.SearchKeyWords[j]))
                    {
                        allKeywordsExist = false;
                        break;
                    }
                }

                if (allKeywordsExist)
                {
                    return true;
                }
            }
        }

        return false;
    }
    #endregion

    #region IInitialization
    /// <summary>
    /// Logs an error, without throwing, for each entry whose prefab path is set but does not load
    /// from Resources. Entries without a path are skipped.
    /// </summary>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        foreach (TransformationData data in m_TransformationDatas)
        {
            if (!(string.IsNullOrEmpty (data.PrefabToInstantiateOnInteractionSuccess))) {
                if (Resources.Load(data.PrefabToInstantiateOnInteractionSuccess) == null)
                {
                    Debug.LogErrorFormat("[Transformation Component Error] {0} has a data with null prefab address {1}.", m_InteractiveObject.CachedName, data.PrefabToInstantiateOnInteractionSuccess);
                }
            }
        }
    }
    #endregion
}

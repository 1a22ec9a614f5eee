/*
 * Drives a stove-top cooking processor from the stack of items placed on it. Init subscribes to
 * the StackableComponent's attach, detach and stack-changed events, and OnDestroy removes the same
 * handlers. An attach tries to start processing when the container transformation component
 * accepts the top item and cooking is possible; starting locks the stacked items. A detach cancels
 * a process still in BEGIN and unlocks them. The remaining methods play and stop sizzle particles
 * and sound, the shake tween, steam and overcooking on the stacked food. When the cooking UI is
 * enabled, an attached cooking interface's button is forwarded through OnProcessButtonFired.
 */
using System.Collections.Generic;
using TelraTia;
using UnityEngine;
using static GameEnums;
using DG.Tweening;
using TelraTia.Extensions;
using System.Linq;

public class StoveTopProcessorContext : ProcessorBaseContext
{
    //########################################################################
    //# STATIC VARIABLE ######################################################
    //########################################################################

    //########################################################################
    //# STATIC FUNCTIONS #####################################################
    //########################################################################

    //########################################################################
    //# CONSTANTS ############################################################
    //########################################################################
    private static readonly Vector3 SIZZLE_EFFECT_CUSTOM_OFFSET = new Vector3(0, 0.05f, 0);
    /// <summary>
    /// HasFoodItemsAttached reports food as soon as any stacked item carries any one of these
    /// attributes.
    /// </summary>
    private static readonly List<eAttributes> ACCEPTABLE_FOOD_ATTRIBUTES = new List<eAttributes>()
    {
        eAttributes.FOOD,
        eAttributes.GIANT_COOKIE_RAW,
        eAttributes.GIANT_COOKIE_CHOCOLATE_RAW,
        eAttributes.STOVE_TOP_INTERACTABLE
    };

    //########################################################################
    //# PUBLIC VARIABLE ######################################################
    //########################################################################
    public System.Action m_OnStackChanged;
    

    //########################################################################
    //# SERIALIZE VARIABLE ###################################################
    //########################################################################
    [SerializeField, Header("Stove Top Context - Component")]
    protected StackableComponent m_StackableComponent;
    [SerializeField]
    protected List<Renderer> m_Renderers;
    
    /// <summary>
    /// Gates starting the process, the steam and sizzle effects, and overcooking. Init logs an
    /// error when it is unassigned, and those callers then either skip their container checks or do
    /// nothing.
    /// </summary>
    [SerializeField]
    protected StoveTopContainerTransformationComponent m_ContainerTransformationComponent;
    
    /// <summary>
    /// Played and stopped together with its child particle systems, and its local position is reset
    /// to zero on stop.
    /// </summary>
    [SerializeField]
    protected ParticleSystem m_CookingSizzleEffect;
    
    [SerializeField]
    protected StoveTopVisualController m_StoveTopVisualController;
    
    //########################################################################
    //# PROTECTED VARIABLES ##################################################
    //########################################################################
    protected Tweener m_CookingShakeTweener;
    
    /// <summary>
    /// The item currently being shaken. StopCookingShakeTweener writes the snapshot below back onto
    /// it, and OnStackableDetached clears it so a later stop no longer moves that object.
    /// </summary>
    protected Transform m_ShakeAnimationTransform;
    /// <summary>
    /// World position and local scale of the shaken item, captured just before its tween starts.
    /// </summary>
    protected Vector3 m_ShakeTransformInitialPosition = Vector3.zero;
    protected Vector3 m_ShakeTransformInitialScale = Vector3.one;

    //########################################################################
    //# PRIVATE VARIABLES ####################################################
    //########################################################################
    protected System.Action m_OnProcessButtonFired;

    /// <summary>
    /// The cooking interface whose process button is wired to HandleProcessButton. It is set by
    /// LinkCookingInterfaceToStoveTop and cleared by the unlink handler or unsubscribed in
    /// OnDestroy.
    /// </summary>
    private CookingInterfaceComponent m_CookingInterfaceComponent;

    //########################################################################
    //# PUBLIC PROPERTIES ####################################################
    //########################################################################
    public List<Renderer> Renderers => m_Renderers;
    public StoveTopContainerTransformationComponent ContainerTransformationComponent => m_ContainerTransformationComponent;
    public StackableComponent StackableComponent { get => m_StackableComponent; }
    /// <summary>
    /// Returns false at once when the stove top has no direct children. Otherwise it walks every
    /// stackable from GetAllChildrenStackable(true) and returns true on the first attribute match
    /// against ACCEPTABLE_FOOD_ATTRIBUTES.
    /// </summary>
    public bool HasFoodItemsAttached 
    {
        get
        {
            if (m_StackableComponent.ChildStackableComponents.Count > 0)
            {
                List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(true);
                for (int i = 0; i < stackableComponents.Count; i++)
                {
                    List<eAttributes> itemAttributes = stackableComponents[i].InteractiveObject.Attributes;

                    for (int j = 0; j < ACCEPTABLE_FOOD_ATTRIBUTES.Count; j++)
                    {
                        eAttributes acceptedAttribute = ACCEPTABLE_FOOD_ATTRIBUTES[j];

                        if (itemAttributes.Contains(acceptedAttribute))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
    /// <summary>
    /// The add accessor removes the handler before adding it, so subscribing the same handler twice
    /// still invokes it only once. Removing a handler that is not present leaves the delegate
    /// unchanged.
    /// </summary>
    public event System.Action OnProcessButtonFired
    {
        add
        {
            m_OnProcessButtonFired -= value;
            m_OnProcessButtonFired += value;
        }

        remove
        {
            m_OnProcessButtonFired -= value;
        }
    }

    public StoveTopVisualController StoveTopVisualController => m_StoveTopVisualController;

    //########################################################################
    //# UNITY FUNCTIONS ######################################################
    //########################################################################



    protected override void OnDestroy()
    {
        base.OnDestroy();

        
        // Mirrors the subscriptions made in Init, including the COOKING_UI_ENABLED condition, so
        // the two lists must be changed together.
        if (m_StackableComponent != null)
        {
            if (CookingInterfaceComponent.COOKING_UI_ENABLED)
            {
                m_StackableComponent.m_OnAttached -= LinkCookingInterfaceToStoveTop;
                m_StackableComponent.m_OnDetached -= UnlinkCookingInterfaceToStoveTop;
            }

            m_StackableComponent.m_OnAttached -= OnStackableAttached;
            m_StackableComponent.m_OnDetached -= OnStackableDetached;
            m_StackableComponent.m_OnStackablesChanged -= OnStackableStatusChanged;
        }


        if (m_CookingInterfaceComponent != null)
        {
            m_CookingInterfaceComponent.ProcessCookingButton.ButtonFiredResponse -= HandleProcessButton;
        }


        m_OnStackChanged = null;
        // Stopping the tweener also restores the shaken item's position and scale, so it is not
        // left in a mid-shake pose.
        StopCookingShakeTweener();
    }

    public override void Init()
    {
        base.Init();

        // Every handler added here is removed again in OnDestroy. The cooking-interface handlers
        // are only attached when the cooking UI is enabled.
        if (m_StackableComponent != null)
        {
            if (CookingInterfaceComponent.COOKING_UI_ENABLED)
            {
                m_StackableComponent.m_OnAttached += LinkCookingInterfaceToStoveTop;
                m_StackableComponent.m_OnDetached += UnlinkCookingInterfaceToStoveTop;
            }

            m_StackableComponent.m_OnAttached += OnStackableAttached;
            m_StackableComponent.m_OnDetached += OnStackableDetached;
            m_StackableComponent.m_OnStackablesChanged += OnStackableStatusChanged;
        }

        if(m_ContainerTransformationComponent == null)
        {
            Debug.LogError("[Stove Top Error] The stove top does not have a Container Transformation Component Attached!");
        }
    }

    public virtual void TryBeginProcess()
    {
        // Runs in any state other than PROCESS, including no state at all. It then also needs a
        // container that accepts the top item and allows a COOKING transformation.
        if (m_CurrentState == null || m_CurrentState.StateId != eProcessorStateID.PROCESS)
        {            
            if(m_ContainerTransformationComponent != null 
                && m_ContainerTransformationComponent.AcceptedItemOnTop() 
                && m_ContainerTransformationComponent.IsContainerTransformationPossible(eActionType.COOKING))
            {
                BeginProcess();
            }
        }
    }

    public override void BeginProcess()
    {
        base.BeginProcess();

        // Locks every stacked item so it neither receives items nor can be interacted with while
        // cooking. OnStackableDetached unlocks them with (true, true).
        SetStackablesStatus(false, false);     
  
    }

    public virtual void PlayCookingSizzleEffect( float customHeight = -1)
    {
        // Particles play whether or not food is found, but sound only starts when a food item is
        // found.
        m_CookingSizzleEffect.Play(true);

        List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(true);
        StackableComponent cookingFood = null;
        for (int i = 0; i < stackableComponents.Count; i++)
        {
            StackableComponent stackableComponent = stackableComponents[i];
            // Picks the first stacked item with the FOOD attribute whose exclusion list does not
            // contain CHARACTER.
            if (stackableComponent != null
                && stackableComponent.InteractiveObject.Attributes.Contains(eAttributes.FOOD)
                && !stackableComponent.AttributeExclusionList.Contains(GameEnums.eAttributes.CHARACTER))
            {
                cookingFood = stackableComponent;
                break;
            }
        }

        if(cookingFood != null)
        {
            if (GameConstants.InteractiveObjectSFXs.COOKABLE_TO_SFX_LOOP.ContainsKey(cookingFood.InteractiveObject.CachedFormattedName))
            {
                // The table entry holds three clip names, used in order as start, loop and end;
                // the fallback call passes the same three roles. The key StoveCookSFX is what
                // StopCookingSizzleEffect uses to stop the loop.
                string[] cookableSfx = GameConstants.InteractiveObjectSFXs.COOKABLE_TO_SFX_LOOP[cookingFood.InteractiveObject.CachedFormattedName];

                AudioManager.Instance.Play3DLoopingSFXUnderTransform
                    (gameObject, AudioManager.eSfxType.SFX, transform, cookableSfx[0], cookableSfx[1], cookableSfx[2], "StoveCookSFX");
            }
            else
            {
                AudioManager.Instance.Play3DLoopingSFXUnderTransform
                (gameObject, AudioManager.eSfxType.SFX, transform, "BDH_FI_NormalCook_START", "BDH_FI_NormalCook_LOOP", "BDH_FI_NormalCook_END", "StoveCookSFX");
            }
        }
    }

    public virtual void StopCookingSizzleEffect()
    {
        m_CookingSizzleEffect.Stop(true);
        m_CookingSizzleEffect.transform.localPosition = Vector3.zero;
        // Uses the same key and owning GameObject as the Play3DLoopingSFXUnderTransform calls.
        AudioManager.Instance.StopLooping3DSFX("StoveCookSFX", gameObject);
    }

    public void SetStackablesStatus(bool newReceivingItemStatus, bool newInteractableStatus)
    {
        // Applies both flags to each stackable returned by GetAllChildrenStackable(false).
        List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(false);
        for (int i = 0; i < stackableComponents.Count; i++)
        {
            stackableComponents[i].IsReceivingItems = newReceivingItemStatus;
            stackableComponents[i].InteractiveObject.IsInteractable = newInteractableStatus;
        }

    }


    public void ShakeCookingItems()
    {
        // Shakes only the first FOOD item found. The earlier tween is stopped first, so the
        // previous item is restored before a new snapshot is taken.
        List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(false);

        for (int i = 0; i < stackableComponents.Count; i++)
        {
            InteractiveObject interactiveObject = stackableComponents[i].InteractiveObject;
            if (interactiveObject.Attributes.Contains(eAttributes.FOOD))
            {
                StopCookingShakeTweener();
                m_ShakeTransformInitialPosition = interactiveObject.transform.position;
                m_ShakeTransformInitialScale = interactiveObject.transform.localScale;
                m_ShakeAnimationTransform = interactiveObject.transform;
                // DOTween shake of scale over 1 second with strength 0.05 on x and z only, vibrato
                // 7, randomness 90 and no fade-out. It loops without end in yoyo mode until
                // StopCookingShakeTweener kills it.
                m_CookingShakeTweener = interactiveObject.transform.DOShakeScale(1.0f, new Vector3(0.05f, 0, 0.05f), 7, 90f, false).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                break;
            }
        }
    }


    /// <summary>
    /// Kills and drops any running tween, then restores the held transform. It can be called with
    /// no tween running, and it still restores the last snapshot if a transform is held.
    /// </summary>
    public void StopCookingShakeTweener()
    {
        if (m_CookingShakeTweener != null)
        {
            m_CookingShakeTweener.Kill();
            m_CookingShakeTweener = null;
        }

        TryRestoreAnimationAnchorPosition();
    }

    public virtual bool ShouldAnimate()
    {
        // Food must be present. Animation is then switched off if any direct child has
        // STACK_TRANSFORM_ALONE and has children of its own.
        bool showAnimation = HasFoodItemsAttached;

        if (showAnimation)
        {
            for(int i =0; i < m_StackableComponent.ChildStackableComponents.Count; i++)
            {
                StackableComponent childComponent = m_StackableComponent.ChildStackableComponents[i];
                if (childComponent != null 
                    && InteractiveObjectHelper.HasAttribute( childComponent.InteractiveObject, eAttributes.STACK_TRANSFORM_ALONE) 
                    && childComponent.ChildStackableComponents.Count > 0 )
                {
                    showAnimation = false;
                    break;
                }
            }
        }
 

        return showAnimation;
    }

    public virtual void TryPlaySteamEffect()
    {
        // Only returns early when a container exists and rejects the top item; with no container
        // it carries on.
        if(m_ContainerTransformationComponent != null && !m_ContainerTransformationComponent.AcceptedItemOnTop())
        {
            return;
        }
        List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(false);

        for (int i = 0; i < stackableComponents.Count; i++)
        {
            if (stackableComponents[i].InteractiveObject.Attributes.Contains(eAttributes.FOOD))
            {
                VisualBehaviourComponent visualBehaviourComponent = stackableComponents[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

                if (visualBehaviourComponent != null)
                {
                    // Each FOOD item that has a VisualBehaviourComponent gets its own steam
                    // request.
                    visualBehaviourComponent.TryPlaySteamEffect();
                }
            }
        }
    }

    /// <summary>
    /// Has no container check, so steam is asked to stop on every stacked FOOD item. Each one stops
    /// after its component's timer.
    /// </summary>
    public void TryStopSteamEffect()
    {
        List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(false);

        for (int i = 0; i < stackableComponents.Count; i++)
        {
            if (stackableComponents[i].InteractiveObject.Attributes.Contains(eAttributes.FOOD))
            {
                VisualBehaviourComponent visualBehaviourComponent = stackableComponents[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

                if (visualBehaviourComponent != null)
                {
                    visualBehaviourComponent.StopPlaySteamEffectAfterTimer();
                }
            }
        }
    }

    public virtual void TryStartOvercooking()
    {
        if (m_ContainerTransformationComponent != null)
        {
            // Walks the container's own stack and skips the container's stackable itself, so only
            // the items on it start overcooking.
            List<StackableComponent> stackableComponents = m_ContainerTransformationComponent.StackableComponent.GetAllChildrenStackable(true);
            for (int i = 0; i < stackableComponents.Count; i++)
            {
                if (stackableComponents[i] != m_ContainerTransformationComponent.StackableComponent) {
                    BurningComponent burningComponent = stackableComponents[i].InteractiveObject.GetInteractiveComponent<BurningComponent>();
                    if (burningComponent != null)
                    {
                        burningComponent.StartOvercooking(-1);
                    }
                }
            }
        }
    }

    public virtual void TryStopOvercooking()
    {
        if (m_ContainerTransformationComponent != null)
        {
            // Visits the same set of items as TryStartOvercooking and resets the state of each one
            // that has a BurningComponent.
            List<StackableComponent> stackableComponents = m_ContainerTransformationComponent.StackableComponent.GetAllChildrenStackable(true);
            for (int i = 0; i < stackableComponents.Count; i++)
            {
                if (stackableComponents[i] != m_ContainerTransformationComponent.StackableComponent)
                {
                    BurningComponent burningComponent = stackableComponents[i].InteractiveObject.GetInteractiveComponent<BurningComponent>();
                    if (burningComponent != null)
                    {
                        burningComponent.TryResetState();
                    }
                }
            }
        }
    }

    public virtual void TryPlaySizzleEffect()
    {
        // The same container check as TryPlaySteamEffect: returns early only when a container
        // exists and rejects the top item.
        if (m_ContainerTransformationComponent != null && !m_ContainerTransformationComponent.AcceptedItemOnTop())
        {
            return;
        }

        float customHeight = -1;
        List<StackableComponent> stackableComponents = m_StackableComponent.GetAllChildrenStackable(false);

        // PlayCookingSizzleEffect is called at most once, however many food items are stacked.
        for (int i = 0; i < stackableComponents.Count; i++)
        {
            if (stackableComponents[i].InteractiveObject.Attributes.Contains(eAttributes.FOOD))
            {
                PlayCookingSizzleEffect(customHeight);
                break;
            }
        }
    }

    //########################################################################
    //# PROTECTED FUNCTIONS ##################################################
    //########################################################################
    protected virtual void OnStackableStatusChanged()
    {
        // Forwards stack-changed notifications to m_OnStackChanged subscribers, which OnDestroy
        // clears.
        TriggerStackChangedCallback();
    }

    protected void OnStackableAttached(Transform anchor, InteractiveObject interactiveObject)
    {
        // Each attach re-checks the start conditions, so adding the last required item can start
        // cooking.
        TryBeginProcess();
    }

    protected void OnStackableDetached(Transform anchor, InteractiveObject interactiveObject)
    {        
       
        // Cancels the process, unlocks the remaining items and forgets the shake target, in that
        // order.
        TryCancelProcess(anchor, interactiveObject);

        SetStackablesStatus(true, true);

        m_ShakeAnimationTransform = null;
        
    }

    protected void TryCancelProcess(Transform anchor, InteractiveObject interactiveObject)
    {
        // Only a process still in BEGIN is moved to END. A PROCESS state already running is not
        // changed here, and the anchor and object arguments are not read.
        if (m_CurrentState != null && m_CurrentState.StateId == eProcessorStateID.BEGIN)
        {
            SetCurrentState(eProcessorStateID.END);
        }
    }

    //########################################################################
    //# PRIVATE FUNCTIONS ####################################################
    //########################################################################
    private void TriggerStackChangedCallback()
    {
        m_OnStackChanged?.Invoke();
    }

    private void TryRestoreAnimationAnchorPosition()
    {
        // Does nothing once the reference has been cleared, for example after a detach.
        if (m_ShakeAnimationTransform != null)
        {
            m_ShakeAnimationTransform.transform.position = m_ShakeTransformInitialPosition;
            m_ShakeAnimationTransform.transform.localScale = m_ShakeTransformInitialScale;
        }
    }

    private void LinkCookingInterfaceToStoveTop(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
    {
        // Any attached object that has a CookingInterfaceComponent becomes the stored interface,
        // and its process button is routed to HandleProcessButton.
        CookingInterfaceComponent cookingInterface = attachedInteractiveObject.GetInteractiveComponent<CookingInterfaceComponent>();
        
        if (cookingInterface != null)
        {
            m_CookingInterfaceComponent = cookingInterface;

            m_CookingInterfaceComponent.ProcessCookingButton.ButtonFiredResponse += HandleProcessButton;
        }

    }

    private void UnlinkCookingInterfaceToStoveTop(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
    {
        // Runs on every detach. Whatever object left, it unhooks and clears the stored interface
        // if one is held.
        if(m_CookingInterfaceComponent != null)
        {
            m_CookingInterfaceComponent.ProcessCookingButton.ButtonFiredResponse -= HandleProcessButton;
            m_CookingInterfaceComponent = null;
        }
    }

    private void HandleProcessButton()
    {
        // Relays the cooking interface's button press to handlers registered through
        // OnProcessButtonFired.
        m_OnProcessButtonFired?.Invoke();
    }
}
